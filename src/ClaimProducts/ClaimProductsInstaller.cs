using UnityEngine;
using VALROVIA.Backend.UserBackend;
using Zenject;

namespace TalreLin.School.ClaimProducts
{
  public class ClaimProductsInstaller : ScriptableObject
  {
    public void Install(DiContainer container)
    {
      // With AsSingle, each interface resolves to one shared instance in this container.
      container.Bind<IClaimProductsController>().To<ClaimProductsController>().AsSingle();
      container.Bind<IClaimService>().To<ClaimService>().AsSingle();
    }
  }
}
