/*
 * Output form of a file record: the create and update fields plus id and creation time.
 */
namespace EvviRel.FileManagement.Files.Dtos;

public class FilesDto : CreateUpdateFilesDto
{
    public Guid Id { get; set; }
    public DateTime CreationTime { get; set; }
}
