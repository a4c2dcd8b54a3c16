/*
 * Turns the current user's claims into the product list held by the product manager. ClaimProducts
 * awaits RetrieveProducts, which maps each claim id to a product through the bundle, then stores
 * the result. Backend network failures come out as ServiceNotReachableException, and an empty
 * result comes out as NoProductRegisterException.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using TalreLin.School.Products;
using VALROVIA.Backend;
using VALROVIA.Backend.UserBackend;
using Zenject;

namespace TalreLin.School.ClaimProducts
{
  public class ClaimProductsController : IClaimProductsController
  {
#pragma warning disable IDE1006 // Naming Styles
    private readonly IProductManager productManager;

    private readonly IClaimService claimService;

    private readonly ProductBundle productBundle;
#pragma warning restore IDE1006 // Naming Styles

    public ClaimProductsController(IProductManager productManager, IClaimService claimService, ProductBundle productBundle)
    {
      this.productManager = productManager;
      this.claimService = claimService;
      this.productBundle = productBundle;
    }

    public async UniTask ClaimProducts()
    {
      var products = new List<Product>();
      try
      {
        products = await RetrieveProducts();
        // This runs before the emptiness check below, so an empty list is still handed to the
        // product manager before NoProductRegisterException is thrown.
        productManager.SetProducts(products);
      }
      catch (BackendNetworkException e)
      {
        // The wrapper keeps the original message and sets the network exception as its inner
        // exception.
        throw new ServiceNotReachableException(e);
      }
      catch (Exception e)
      {
        throw e;
      }

      if (products.Count < 1)
      {
        throw new NoProductRegisterException();
      }
    }

    private async UniTask<List<Product>> RetrieveProducts()
    {
      var products = new List<Product>();
      // CancellationToken.None means this wait cannot be cancelled from here.
      var claims = await claimService.GetClaimsInfo(CancellationToken.None);
      foreach (var claim in claims)
      {
        // A claim is kept only if its id parses as an int and the bundle holds that id. For
        // example, ids "12" and "abc" with only 12 in the bundle give one product; other claims
        // are dropped without error.
        if (int.TryParse(claim.Id, out var productId) && productBundle.TryGetProduct(productId, out var product))
          products.Add(product);
      }

      return products;
    }

    public class ServiceNotReachableException : Exception
    {
      public ServiceNotReachableException(Exception e) : base(e.Message, e)
      { }
    }

    public class NoProductRegisterException : Exception
    { }

  }
}
