/*
 * Hub screens; NavigationManager indexes its screens list by these values, in enum order.
 */
namespace TalreLin.School.Hub.Navigation
{
    public enum ScreenType { Main, SessionBasic, StartedSessions, AllUsedQuizzesInLD, DefaultSandboxes, StartedSandboxes }
}
