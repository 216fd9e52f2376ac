/*
 * Exercises FilesAppService inside a fresh ABP application per test, started from
 * FileManagementApplicationModule with the storage provider set by a command-line setting. Each
 * application has its own container, so the singleton in-memory repository keeps no records
 * between tests. The tests cover uploads and downloads on both providers; create, lookup, update
 * and delete; the list filters; and an unknown provider.
 */
using EvviRel.FileManagement.Files;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Content;
using Xunit;

namespace EvviRel.FileManagement.Tests;

public class FilesAppServiceTests
{
    private static FilesAppService Start(string provider = "Azure")
    {
        var application = AbpApplicationFactory.Create<FileManagementApplicationModule>(options =>
            options.Configuration.CommandLineArgs = ["--Settings:Masterdata.StorageProvider=" + provider]);
        application.Initialize();
        return application.ServiceProvider.GetRequiredService<FilesAppService>();
    }

    /// <summary>
    /// These two bytes are what the download check expects back.
    /// </summary>
    private static RemoteStreamContent Content(string fileName) => new(new MemoryStream([1, 2]), fileName, "text/plain");

    [Theory]
    [InlineData("Azure")]
    [InlineData("AWS")]
    public async Task UploadAndCreateThenDownload(string provider)
    {
        var files = Start(provider);
        Assert.Equal("a.txt", (await files.UploadAsync(Content("a.txt"))).OriginalName);
        // A null file name still uploads; the path must be Attachements plus OriginalName, and
        // Code is empty because the in-memory repository stores null text as empty.
        var file = await files.UploadAndCreateAsync(Content(null));
        Assert.Equal(("Attachements/" + file.OriginalName, "text/plain", ""), (file.FilePath, file.ContentType, file.Code));
        Assert.Equal([1, 2], (await files.DownloadFileAsync(file.Id)).Item2);
    }

    [Fact]
    public async Task CreateLookUpUpdateAndDelete()
    {
        var files = Start();
        var file = await files.CreateAsync(new() { FilePath = "p", OriginalName = "a", ContentType = "c" });
        // A blank second record makes the single-result checks prove that the lookups filter by
        // id.
        await files.CreateAsync(new());
        Assert.Equal("a", Assert.Single(await files.GetFilesNamesAsync([file.Id])).Value);
        Assert.Equal("c", Assert.Single(await files.GetFilesContentTypeAsync([file.Id])).Value);
        Assert.Empty(await files.GetFilesNamesAsync([]));
        Assert.Empty(await files.GetFilesContentTypeAsync([]));
        Assert.Equal("p", await files.GetFilePathAsync(file.Id));
        await files.UpdateAsync(file.Id, new() { Code = "B" });
        Assert.Equal("B", (await files.GetAsync(file.Id)).Code);
        await files.DeleteAsync(file.Id);
        await Assert.ThrowsAsync<KeyNotFoundException>(() => files.GetAsync(file.Id));
    }

    [Fact]
    public async Task ListFiltersByDatesIdsDescriptionAndCode()
    {
        var files = Start();
        var invoice = await files.CreateAsync(new() { Description = "March Invoice", Code = "INV-1" });
        var blank = await files.CreateAsync(new());
        Assert.Empty(await files.GetListAsync(new() { DatetimeFrom = DateTime.Now.AddSeconds(1) }));
        Assert.Empty(await files.GetListAsync(new() { DatetimeTo = invoice.CreationTime.AddSeconds(-1) }));
        // Both date bounds are inclusive: each record sits exactly on one of them.
        Assert.Equal(2, (await files.GetListAsync(new() { DatetimeFrom = invoice.CreationTime, DatetimeTo = blank.CreationTime })).Count);
        Assert.Equal(blank.Id, Assert.Single(await files.GetListAsync(new() { Ids = [blank.Id] })).Id);
        // The padded, lower-case term still matches March Invoice, so the filter trims and ignores
        // case.
        Assert.Equal(invoice.Id, Assert.Single(await files.GetListAsync(new() { Description = " invoice " })).Id);
        Assert.Equal(invoice.Id, Assert.Single(await files.GetListAsync(new() { Code = "inv" })).Id);
    }

    [Fact]
    public Task ProviderWithoutContainerThrows() =>
        Assert.ThrowsAsync<AbpException>(() => Start("Google").UploadAsync(Content("a.txt")));
}
