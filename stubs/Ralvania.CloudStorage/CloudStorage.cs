// Stands in for the cloud storage library: clients that keep what they are built with and send nothing.
namespace Ralvania.CloudStorage.Stubs
{
    public class CloudStorageStub
    {
    }
}

namespace Ralvania.CloudStorage.SasProvider
{
    public interface IBlobStorageService
    {
    }

    public class BlobStorageService : IBlobStorageService
    {
    }
}

namespace Ralvania.CloudStorage.Client
{
    public class CloudStorageClient
    {
    }
}
