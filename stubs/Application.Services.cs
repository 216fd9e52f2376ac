// Stand-in for ABP's application service bases and the helpers they reach.
using AutoMapper;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Volo.Abp.Application.Services;

public abstract class ApplicationService : ITransientDependency
{
    public IServiceProvider ServiceProvider;
    protected Type LocalizationResource, ObjectMapperContext;
    protected SettingProvider SettingProvider => ServiceProvider.GetRequiredService<SettingProvider>();
    protected GuidGenerator GuidGenerator { get; } = new();
    protected IMapper ObjectMapper => ServiceProvider.GetRequiredService<IMapper>();
}

public abstract class CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput>(IRepository<TEntity, TKey> repository)
    : ApplicationService where TEntity : Entity<TKey>
{
    protected virtual Task<IQueryable<TEntity>> CreateFilteredQueryAsync(TGetListInput input) => repository.GetQueryableAsync();

    public async Task<TEntityDto> GetAsync(TKey id) => ObjectMapper.Map<TEntityDto>(await repository.GetAsync(id));

    /// <summary>
    /// Returns every match as a plain list, while ABP's version returns a PagedResultDto with
    /// sorting and paging.
    /// </summary>
    public async Task<List<TEntityDto>> GetListAsync(TGetListInput input) =>
        ObjectMapper.Map<List<TEntityDto>>((await CreateFilteredQueryAsync(input)).ToList());

    public async Task<TEntityDto> CreateAsync(TCreateInput input)
    {
        var entity = ObjectMapper.Map<TEntity>(input);
        (entity as Entity<Guid>)?.Id = GuidGenerator.Create();
        return ObjectMapper.Map<TEntityDto>(await repository.InsertAsync(entity));
    }

    public async Task<TEntityDto> UpdateAsync(TKey id, TCreateInput input) =>
        ObjectMapper.Map<TEntityDto>(await repository.UpdateAsync(ObjectMapper.Map(input, await repository.GetAsync(id))));

    public Task DeleteAsync(TKey id) => repository.DeleteAsync(id);
}

public class SettingProvider(IConfiguration configuration) : ITransientDependency
{
    public Task<string> GetOrNullAsync(string name) => Task.FromResult(configuration["Settings:" + name]);
}

public class GuidGenerator
{
    /// <summary>
    /// New ids are random here, while ABP's default generator makes sequential GUIDs.
    /// </summary>
    public Guid Create() => Guid.NewGuid();
}
