// Stands in for the account services' cloud storage clients: they keep what they are built with and send nothing.
using Ralvania.CloudStorage.SasProvider;
using Ralvania.CloudStorage.Stubs;
using Ralvania.Profiles;
using Ralvania.Profiles.Synchronization;

namespace TalreLin.AccountServices.Profiles.Synchronization.CloudStorage
{
    public interface IAuthenticableCloudStorageService
    {
    }

    public interface ISasProviderService
    {
    }

    public class AuthenticableCloudStorageServiceStub : IAuthenticableCloudStorageService
    {
        public AuthenticableCloudStorageServiceStub(string token, CloudStorageStub storage)
        {
            Token = token;
            Storage = storage;
        }

        public string Token { get; }
        public CloudStorageStub Storage { get; }
    }

    public class AuthenticableCloudStorageFrontEndProxyService : IAuthenticableCloudStorageService
    {
        public AuthenticableCloudStorageFrontEndProxyService(string url)
        {
            Url = url;
        }

        public string Url { get; }
    }

    public class AuthenticableSasProviderService : ISasProviderService
    {
        public AuthenticableSasProviderService(string url, int tokenLifetime)
        {
            Url = url;
            TokenLifetime = tokenLifetime;
        }

        public string Url { get; }
        public int TokenLifetime { get; }
    }

    public class AuthenticableCloudStorageSasService : IAuthenticableCloudStorageService
    {
        public AuthenticableCloudStorageSasService(ISasProviderService sasProvider, IBlobStorageService blobStorage)
        {
            SasProvider = sasProvider;
            BlobStorage = blobStorage;
        }

        public ISasProviderService SasProvider { get; }
        public IBlobStorageService BlobStorage { get; }
    }

    public class ProfileCloudStorageService : ICloudStorageServiceWithRefreshableToken
    {
        public ProfileCloudStorageService(IProfile profile, IAuthenticableCloudStorageService service)
        {
            Profile = profile;
            Service = service;
        }

        public IProfile Profile { get; }
        public IAuthenticableCloudStorageService Service { get; }
    }
}
