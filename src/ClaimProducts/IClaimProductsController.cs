using Cysharp.Threading.Tasks;

namespace TalreLin.School.ClaimProducts
{
  public interface IClaimProductsController
  {
    UniTask ClaimProducts();
  }
}
