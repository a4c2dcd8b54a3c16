/*
 * A cloud resource path provider for product profiles that declares no members.
 */
using Ralvania.Profiles.Synchronization;

namespace TalreLin.School.Products
{
    public class ProductProfileCloudResourcePathProvider : IProfileCloudResourcePathProvider
    {
    }
}
