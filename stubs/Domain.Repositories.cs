// Stand-in for ABP's repositories and, in InMemoryRepository, for the database: records last while the app runs.
using System.Collections.Concurrent;
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.Domain.Repositories;

public interface IRepository<TEntity, TKey> where TEntity : Entity<TKey>
{
    Task<IQueryable<TEntity>> GetQueryableAsync();
    Task<TEntity> GetAsync(TKey id);
    Task<TEntity> InsertAsync(TEntity entity);
    Task<TEntity> UpdateAsync(TEntity entity);
    Task DeleteAsync(TKey id);
}

public class InMemoryRepository<TEntity, TKey> : IRepository<TEntity, TKey> where TEntity : Entity<TKey>
{
    private readonly ConcurrentDictionary<TKey, TEntity> _entities = new();

    public Task<IQueryable<TEntity>> GetQueryableAsync() => Task.FromResult(_entities.Values.AsQueryable());

    public Task<TEntity> GetAsync(TKey id) => Task.FromResult(_entities[id]);

    public Task<TEntity> InsertAsync(TEntity entity) => UpdateAsync(entity);

    // Text is stored empty, not null, as the filters call ToLower() on it.
    public Task<TEntity> UpdateAsync(TEntity entity)
    {
        foreach (var property in typeof(TEntity).GetProperties().Where(p => p.PropertyType == typeof(string)))
        {
            property.SetValue(entity, property.GetValue(entity) ?? "");
        }
        return Task.FromResult(_entities[entity.Id] = entity);
    }

    public Task DeleteAsync(TKey id) => Task.FromResult(_entities.TryRemove(id, out _));
}
