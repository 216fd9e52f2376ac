/*
 * Hosts the file service as a minimal-API web app: it builds the ABP module graph from
 * FileManagementApplicationModule, initializes it on the built provider, and maps routes under
 * /api/app/files. Each route resolves FilesAppService and passes route, query or body values to
 * one of its methods, returning that method's result. Uploads arrive as form files and are wrapped
 * as RemoteStreamContent first.
 */
using EvviRel.FileManagement;
using EvviRel.FileManagement.Files;
using EvviRel.FileManagement.Files.Dtos;
using Volo.Abp.Content;

var builder = WebApplication.CreateBuilder(args);
var application = await builder.Services.AddApplicationAsync<FileManagementApplicationModule>();
var app = builder.Build();
await application.InitializeAsync(app.Services);

// Binding IFormFile makes minimal-API endpoints require antiforgery validation; disabling it on
// the group lets clients post files without a token.
var files = app.MapGroup("/api/app/files").DisableAntiforgery();
// AsParameters binds each GetFilesListDto property from the query string, as in
// ?Code=inv&Description=invoice.
files.MapGet("", (FilesAppService service, [AsParameters] GetFilesListDto input) => service.GetListAsync(input));
files.MapGet("{id}", (FilesAppService service, Guid id) => service.GetAsync(id));
files.MapPost("", (FilesAppService service, CreateUpdateFilesDto input) => service.CreateAsync(input));
files.MapPut("{id}", (FilesAppService service, Guid id, CreateUpdateFilesDto input) => service.UpdateAsync(id, input));
files.MapDelete("{id}", (FilesAppService service, Guid id) => service.DeleteAsync(id));
files.MapPost("upload", (FilesAppService service, IFormFile streamContent) => service.UploadAsync(Content(streamContent)));
files.MapPost("upload-and-create", (FilesAppService service, IFormFile streamContent) => service.UploadAndCreateAsync(Content(streamContent)));
files.MapPost("{id}/download-file", (FilesAppService service, Guid id) => service.DownloadFileAsync(id));
files.MapGet("files-content-type", (FilesAppService service, Guid[] ids) => service.GetFilesContentTypeAsync(ids));
files.MapGet("files-names", (FilesAppService service, Guid[] ids) => service.GetFilesNamesAsync(ids));
files.MapGet("{id}/file-path", (FilesAppService service, Guid id) => service.GetFilePathAsync(id));
app.Run();

// Passes the form file's read stream, name and content type, the same shape the tests build by
// hand.
static RemoteStreamContent Content(IFormFile file) => new(file.OpenReadStream(), file.FileName, file.ContentType);
