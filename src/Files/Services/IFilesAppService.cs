/*
 * An empty service interface; it declares no members.
 */
namespace EvviRel.FileManagement.Files.Services;

public interface IFilesAppService
{
}
