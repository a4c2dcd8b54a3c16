/*
 * An empty manager class; it declares nothing.
 */
namespace TalreLin.School.Profiles.Metadata
{
    public class ProfileMetadataManager
    {
    }
}
