/*
 * A profile session built from a profile and product info, exposing no members.
 */
using Ralvania.Profiles;
using TalreLin.School.Products;

namespace TalreLin.School.Profiles.Sessions
{
    public class ProductProfileSession : IProductProfileSession
    {
        public ProductProfileSession(IProfile profile, IProductInfo product)
        {
        }
    }
}
