/*
 * An empty class; it declares no members.
 */
namespace EvviRel.FileManagement.Localization;

public class FileManagementResource
{
}
