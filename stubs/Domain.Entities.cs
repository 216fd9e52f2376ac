// Stand-in for ABP's entity base.
namespace Volo.Abp.Domain.Entities;

public abstract class Entity<TKey>
{
    public TKey Id { get; set; }
}
