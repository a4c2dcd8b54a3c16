/*
 * A class declared with no members and no behavior.
 */
namespace TalreLin.School.Localization.Bridge
{
    public class SoundLocaleHandler
    {
    }
}
