namespace TalreLin.School.Core.Curriculum
{
    public enum ActivityAdvancementType { Basic }
}
