/*
 * Shared create and update input: FilesEntity's text fields, without id or creation time.
 */
namespace EvviRel.FileManagement.Files.Dtos;

public class CreateUpdateFilesDto
{
    public string FilePath { get; set; }
    public string OriginalName { get; set; }
    public string ContentType { get; set; }
    public string Code { get; set; }
    public string Description { get; set; }
}
