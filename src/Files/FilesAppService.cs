/*
 * Provides create, read, update, delete and list operations over FilesEntity records, and stores
 * the file contents as blobs. Uploads write the stream to a blob container chosen by the
 * "Masterdata.StorageProvider" setting, under a newly generated path. UploadAndCreateAsync then
 * saves a record that points at that path. Downloads load the record first and then read the bytes
 * stored at its FilePath. The list filter is reused by the ID-batch lookups, which map each found
 * ID to its content type or original name.
 */
using EvviRel.FileManagement.Files.Dtos;
using EvviRel.FileManagement.Files.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp.Application.Services;
using Volo.Abp.BlobStoring;
using Volo.Abp.Content;
using Volo.Abp.Domain.Repositories;

namespace EvviRel.FileManagement.Files
{
    public class FilesAppService : CrudAppService<FilesEntity, FilesDto, Guid, GetFilesListDto, CreateUpdateFilesDto>
        , IFilesAppService
    {
        private readonly IBlobContainerFactory BlobContainerFactory;

        public FilesAppService(IRepository<FilesEntity, Guid> repository, IBlobContainerFactory blobContainerFactory)
             : base(repository)
        {
            BlobContainerFactory = blobContainerFactory;
        }

        protected override async Task<IQueryable<FilesEntity>> CreateFilteredQueryAsync(GetFilesListDto input)
        {
            // Each WhereIf adds its condition only when the matching input is set. Text filters
            // match lowercased, trimmed substrings. The ID filter is skipped when the array is
            // null, empty or starts with Guid.Empty.
            return (await base.CreateFilteredQueryAsync(input))
                .WhereIf(input.DatetimeFrom.HasValue, x => x.CreationTime >= input.DatetimeFrom)
                .WhereIf(input.DatetimeTo.HasValue, x => x.CreationTime <= input.DatetimeTo)
                .WhereIf(input.Ids != null && input.Ids.Length != 0 && input.Ids[0] != Guid.Empty, x => input.Ids.Contains(x.Id))
                .WhereIf(!string.IsNullOrWhiteSpace(input.Description), x => x.Description.ToLower().Trim().Contains(input.Description.ToLower().Trim()))
                .WhereIf(!string.IsNullOrWhiteSpace(input.Code), x => x.Code.ToLower().Trim().Contains(input.Code.ToLower().Trim()));
        }

        public async Task<FileUploadDto> UploadAsync(IRemoteStreamContent streamContent)
        {
            var tenantStorageProvider = await SettingProvider.GetOrNullAsync("Masterdata.StorageProvider");
            // The container is resolved on every call from the setting value, which GetOrNullAsync
            // may return as null, and that value is passed on unchanged.
            var blobContainer = BlobContainerFactory.Create(tenantStorageProvider);

            // A fresh GUID gives every upload its own blob name, for example
            // Attachements/{guid}.blob.
            var filename = $"Attachements/{GuidGenerator.Create()}.blob";
            await blobContainer.SaveAsync(filename, streamContent.GetStream());
            return new FileUploadDto()
            {
                Result = true,
                FileName = filename,
                OriginalName = streamContent.FileName ?? filename.Split("/").Last(),
                ContentType = streamContent.ContentType
            };
        }

        public async Task<Tuple<FilesDto, byte[]>> DownloadFileAsync(Guid id)
        {
            var tenantStorageProvider = await SettingProvider.GetOrNullAsync("Masterdata.StorageProvider");
            var blobContainer = BlobContainerFactory.Create(tenantStorageProvider);

            // The record is loaded before any blob access, so an unknown id fails here.
            var file = await GetAsync(id);
            // A null FilePath is turned into an empty blob name.
            var stream = await blobContainer.GetAsync(file.FilePath ?? "");
            // The whole blob is read into memory before returning.
            var returnData = await stream.GetAllBytesAsync();
            return new Tuple<FilesDto, byte[]>(file, returnData);
        }

        public async Task<Dictionary<Guid, string>> GetFilesContentTypeAsync(Guid[] ids)
        {
            Dictionary<Guid, string> dictionaryResult = new Dictionary<Guid, string>();
            // An empty array returns an empty dictionary without querying.
            if (ids.Count() == 0)
            {
                return dictionaryResult;
            }
            // Only Ids is set, so no other filter applies. IDs with no record are simply missing
            // from the result.
            var query = await CreateFilteredQueryAsync(new GetFilesListDto() { Ids = ids });
            var files = query.ToList();
            foreach (var file in files)
            {
                dictionaryResult.Add(file.Id, file.ContentType);
            }
            return dictionaryResult;
        }

        public async Task<Dictionary<Guid, string>> GetFilesNamesAsync(Guid[] ids)
        {
            Dictionary<Guid, string> dictionaryResult = new Dictionary<Guid, string>();
            if (ids.Count() == 0)
            {
                return dictionaryResult;
            }
            var query = await CreateFilteredQueryAsync(new GetFilesListDto() { Ids = ids });
            var files = query.ToList();
            foreach (var file in files)
            {
                dictionaryResult.Add(file.Id, file.OriginalName);
            }
            return dictionaryResult;

        }

        public async Task<string> GetFilePathAsync(Guid id)
        {
            // GetAsync loads and maps the whole record just to return its stored blob path.
            var result = await GetAsync(id);
            return result.FilePath;
        }

        public async Task<FilesDto> UploadAndCreateAsync(IRemoteStreamContent streamContent)
        {
            // The blob is saved first, and its generated path and metadata then fill the new
            // record. Code and Description start as empty strings.
            var uploadedFile = await UploadAsync(streamContent);

            var createDto = new CreateUpdateFilesDto
            {
                FilePath = uploadedFile.FileName,
                OriginalName = uploadedFile.OriginalName,
                ContentType = uploadedFile.ContentType,
                Code = string.Empty,
                Description = string.Empty
            };

            return await CreateAsync(createDto);
        }
    }
}
