// Stand-in for ABP's Ddd.Application module.
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Modularity;

namespace Volo.Abp.Application;

public class AbpDddApplicationModule : AbpModule
{
    /// <summary>
    /// Registers an in-memory repository for every entity; the real module registers no
    /// repositories.
    /// </summary>
    public override void ConfigureServices(ServiceConfigurationContext context) =>
        context.Services.AddSingleton(typeof(IRepository<,>), typeof(InMemoryRepository<,>));

    // Microsoft's container has no property injection, so a factory hands each service its provider.
    public override void PostConfigureServices(ServiceConfigurationContext context)
    {
        var services = context.Services;
        for (var i = 0; i < services.Count; i++)
        {
            var type = services[i].ImplementationType;
            if (type?.IsSubclassOf(typeof(ApplicationService)) == true)
            {
                services[i] = new(services[i].ServiceType, provider =>
                {
                    var service = (ApplicationService)ActivatorUtilities.CreateInstance(provider, type);
                    service.ServiceProvider = provider;
                    return service;
                }, services[i].Lifetime);
            }
        }
    }
}
