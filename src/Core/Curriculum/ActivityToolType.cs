namespace TalreLin.School.Core.Curriculum
{
    public enum ActivityToolType { Exercise, Quiz, Sandbox }
}
