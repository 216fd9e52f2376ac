/*
 * An empty ABP module: it configures nothing and registers no services.
 */
using Volo.Abp.Modularity;

namespace EvviRel.FileManagement;

public class FileManagementApplicationContractsModule : AbpModule
{
}
