/*
 * A boolean Result plus file name, original name and content type describing one upload.
 */
namespace EvviRel.FileManagement.Files.Dtos;

public class FileUploadDto
{
    public bool Result { get; set; }
    public string FileName { get; set; }
    public string OriginalName { get; set; }
    public string ContentType { get; set; }
}
