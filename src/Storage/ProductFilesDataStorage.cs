/*
 * A data storage class with no members declared.
 */
namespace TalreLin.School.Storage
{
    public class ProductFilesDataStorage
    {
    }
}
