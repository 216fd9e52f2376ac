// Stand-in for ABP's AutoMapper package: one mapper serves every context.
using System.Reflection;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;

namespace Volo.Abp.AutoMapper;

public class AbpAutoMapperModule : AbpModule
{
    // Makes the mapper, which validates the maps, at the start.
    public override void OnApplicationInitialization(ApplicationInitializationContext context) =>
        context.ServiceProvider.GetService<IMapper>();
}

public class AbpAutoMapperOptions
{
    public List<(Assembly Assembly, bool Validate)> Maps { get; } = [];

    public void AddMaps<TModule>(bool validate = false) => Maps.Add((typeof(TModule).Assembly, validate));
}

public static class AbpAutoMapperServiceCollectionExtensions
{
    /// <summary>
    /// Registers AutoMapper's IMapper itself, not ABP's IObjectMapper&lt;TContext&gt; wrapper.
    /// </summary>
    public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services) =>
        services.AddSingleton(provider =>
        {
            var maps = provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value.Maps;
            new MapperConfiguration(c => c.AddMaps(maps.Where(m => m.Validate).Select(m => m.Assembly))).AssertConfigurationIsValid();
            return new MapperConfiguration(c => c.AddMaps(maps.Select(m => m.Assembly))).CreateMapper();
        });
}
