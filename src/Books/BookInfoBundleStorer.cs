namespace TalreLin.School.Books
{
    public class BookInfoBundleStorer
    {
    }
}
