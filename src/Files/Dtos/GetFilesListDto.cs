/*
 * Optional list filters; tests show trimmed, case-insensitive text matching and inclusive date
 * bounds.
 */
namespace EvviRel.FileManagement.Files.Dtos;

public class GetFilesListDto
{
    public DateTime? DatetimeFrom { get; set; }
    public DateTime? DatetimeTo { get; set; }
    public Guid[] Ids { get; set; }
    public string Description { get; set; }
    public string Code { get; set; }
}
