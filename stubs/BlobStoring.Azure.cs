// Stand-in for ABP's BlobStoring.Azure package, on Azure.Storage.Blobs.
using Azure.Storage.Blobs;
using Volo.Abp.Modularity;

namespace Volo.Abp.BlobStoring.Azure;

public class AbpBlobStoringAzureModule : AbpModule
{
}

public class AzureBlobProvider : IBlobContainer
{
    public string ConnectionString, ContainerName;
    public bool CreateContainerIfNotExists;

    private async Task<BlobClient> GetBlobAsync(string name)
    {
        var container = new BlobContainerClient(ConnectionString, ContainerName);
        if (CreateContainerIfNotExists)
        {
            await container.CreateIfNotExistsAsync();
        }
        return container.GetBlobClient(name);
    }

    /// <summary>
    /// Blobs sit under the bare name; ABP's provider prefixes a host or tenant path.
    /// </summary>
    public async Task SaveAsync(string name, Stream stream) => await (await GetBlobAsync(name)).UploadAsync(stream);

    public async Task<Stream> GetAsync(string name) => await (await GetBlobAsync(name)).OpenReadAsync();
}
