// Stand-in for ABP's BlobStoring package.
using Microsoft.Extensions.Options;
using Volo.Abp.BlobStoring.Aws;
using Volo.Abp.BlobStoring.Azure;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Volo.Abp.BlobStoring;

public class AbpBlobStoringModule : AbpModule
{
}

public interface IBlobContainer
{
    Task SaveAsync(string name, Stream stream);
    Task<Stream> GetAsync(string name);
}

public interface IBlobContainerFactory
{
    IBlobContainer Create(string name);
}

public class BlobContainerFactory(IOptions<AbpBlobStoringOptions> options) : IBlobContainerFactory, ITransientDependency
{
    /// <summary>
    /// An unconfigured name throws here; ABP falls back to the default container's configuration
    /// and throws only if that has no provider.
    /// </summary>
    public IBlobContainer Create(string name) => options.Value.Containers.TryGetValue(name, out var container)
        ? container.Provider
        : throw new AbpException($"No blob container is named {name}.");
}

public class AbpBlobStoringOptions
{
    public BlobContainerConfigurations Containers { get; } = new();
}

public class BlobContainerConfigurations : Dictionary<string, BlobContainerConfiguration>
{
    public void Configure(string name, Action<BlobContainerConfiguration> configureAction) =>
        configureAction(this.GetOrAdd(name, () => new()));
}

public class BlobContainerConfiguration
{
    public IBlobContainer Provider { get; private set; }

    public void UseAzure(Action<AzureBlobProvider> configureAction) => configureAction((AzureBlobProvider)(Provider = new AzureBlobProvider()));

    public void UseAws(Action<AwsBlobProvider> configureAction) => configureAction((AwsBlobProvider)(Provider = new AwsBlobProvider()));
}
