/*
 * Base class for this module's application services; it points inherited localization at
 * FileManagementResource and object mapping at this module's AutoMapper context.
 */
using EvviRel.FileManagement.Localization;
using Volo.Abp.Application.Services;


namespace EvviRel.FileManagement;

/* Inherit your application services from this class.
 */
public abstract class FileManagementAppService : ApplicationService
{
    protected FileManagementAppService()
    {
        LocalizationResource = typeof(FileManagementResource);
        ObjectMapperContext = typeof(FileManagementApplicationModule);
    }
}
