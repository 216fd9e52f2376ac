/*
 * Registers the application layer's module dependencies and configures blob storage and object
 * mapping at startup. It reads the AzureBlobStorage and AwsBlobStorage configuration sections. For
 * each section whose Enabled flag is true, it adds a named blob container backed by that provider,
 * so either, both or neither may be registered. It then binds AutoMapper as the object mapper for
 * this module and loads the module's profiles with validation.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.BlobStoring;
using Volo.Abp.BlobStoring.Aws;
using Volo.Abp.BlobStoring.Azure;
using Volo.Abp.Modularity;

namespace EvviRel.FileManagement;

[DependsOn(
    typeof(FileManagementDomainModule),
    typeof(FileManagementApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpBlobStoringModule),
    typeof(AbpBlobStoringAzureModule),
    typeof(AbpBlobStoringAwsModule),
    typeof(AbpAutoMapperModule)
    )]
public class FileManagementApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        var configuration = context.Services.GetConfiguration();
        var azureBlobStorageConfig = configuration.GetSection("AzureBlobStorage");
        var awsBlobStorageConfig = configuration.GetSection("AwsBlobStorage");

        // GetValue<bool> returns false when Enabled is absent, so a missing or partial section
        // simply skips registering this container.
        if (azureBlobStorageConfig.GetValue<bool>("Enabled"))
        {
            Configure<AbpBlobStoringOptions>(options =>
            {
                // The name "Azure" is the key callers must use to get this provider's settings.
                options.Containers.Configure("Azure", container =>
                {
                    container.UseAzure(azure =>
                    {
                        azure.ConnectionString = azureBlobStorageConfig.GetValue<string>("ConnectionString");
                        azure.ContainerName = azureBlobStorageConfig.GetValue<string>("ContainerName");
                        // The provider creates the storage container if it does not exist, so it
                        // needs no manual setup.
                        azure.CreateContainerIfNotExists = true;
                    });
                });
            });
        }

        if (awsBlobStorageConfig.GetValue<bool>("Enabled"))
        {
            // Each Configure call adds another configuration action, so the AWS container is
            // registered alongside the Azure one rather than replacing it.
            Configure<AbpBlobStoringOptions>(options =>
            {
                options.Containers.Configure("AWS", container =>
                {
                    container.UseAws(aws =>
                    {
                        aws.ContainerName = awsBlobStorageConfig.GetValue<string>("ContainerName");
                        aws.AccessKeyId = awsBlobStorageConfig.GetValue<string>("AccessKeyId");
                        aws.SecretAccessKey = awsBlobStorageConfig.GetValue<string>("SecretAccessKey");
                        aws.UseCredentials = awsBlobStorageConfig.GetValue<bool>("UseCredentials");
                        aws.UseTemporaryCredentials = awsBlobStorageConfig.GetValue<bool>("UseTemporaryCredentials");
                        aws.UseTemporaryFederatedCredentials = awsBlobStorageConfig.GetValue<bool>("UseTemporaryFederatedCredentials");
                        aws.ProfileName = awsBlobStorageConfig.GetValue<string>("ProfileName");
                        aws.ProfilesLocation = awsBlobStorageConfig.GetValue<string>("ProfilesLocation");
                        aws.Region = awsBlobStorageConfig.GetValue<string>("Region");
                        aws.Name = awsBlobStorageConfig.GetValue<string>("Name");
                        aws.Policy = awsBlobStorageConfig.GetValue<string>("Policy");
                        // Missing keys fall back to defaults: null for strings, false for flags
                        // and 0 here.
                        aws.DurationSeconds = awsBlobStorageConfig.GetValue<int>("DurationSeconds");
                        aws.CreateContainerIfNotExists = true;
                    });
                });
            });
        }

        // Uses this module as the mapper context, which matches the ObjectMapperContext set in the
        // app service base class.
        context.Services.AddAutoMapperObjectMapper<FileManagementApplicationModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            // AddMaps scans this module's assembly for profiles, such as the FilesEntity to DTO
            // maps. With validation, an unmapped member fails at startup rather than at the first
            // mapping call.
            options.AddMaps<FileManagementApplicationModule>(validate: true);
        });
    }
}
