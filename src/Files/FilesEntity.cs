/*
 * Stored file record keyed by Guid; CreationTime takes the local time when an instance is
 * constructed, and the input DTOs carry none to overwrite it.
 */
using Volo.Abp.Domain.Entities;

namespace EvviRel.FileManagement.Files;

public class FilesEntity : Entity<Guid>
{
    public DateTime CreationTime { get; set; } = DateTime.Now;
    public string FilePath { get; set; }
    public string OriginalName { get; set; }
    public string ContentType { get; set; }
    public string Code { get; set; }
    public string Description { get; set; }
}
