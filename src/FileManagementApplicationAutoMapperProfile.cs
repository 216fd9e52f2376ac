using EvviRel.FileManagement.Files;
using EvviRel.FileManagement.Files.Dtos;
using AutoMapper;

namespace EvviRel.FileManagement;

/// <summary>
/// ReverseMap also maps the DTOs back onto the entity. The module validates these maps, so a
/// destination member left unmapped in either direction fails at startup.
/// </summary>
public class FileManagementApplicationAutoMapperProfile : Profile
{
    public FileManagementApplicationAutoMapperProfile()
    {
        /* You can configure your AutoMapper mapping configuration here.
         * Alternatively, you can split your mapping configurations
         * into multiple profile classes for a better organization. */

        CreateMap<FilesEntity, FilesDto>()
            .ReverseMap();

        CreateMap<FilesEntity, CreateUpdateFilesDto>()
            .ReverseMap();
    }
}
