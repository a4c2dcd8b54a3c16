/*
 * A class declared without any fields, methods or behavior.
 */
namespace TalreLin.School.Profiles.Metadata
{
    public class ProductProfileMetadataStorer
    {
    }
}
