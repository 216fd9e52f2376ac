// Stand-in for ABP's BlobStoring.Aws package, on AWSSDK.S3. Temporary and federated credentials (with Name, Policy and
// DurationSeconds) come from AWS's sign-in service, which can't be had here: it takes none.
using System.Net;
using Amazon;
using Amazon.Runtime;
using Amazon.Runtime.CredentialManagement;
using Amazon.S3;
using Amazon.S3.Model;
using Volo.Abp.Modularity;

namespace Volo.Abp.BlobStoring.Aws;

public class AbpBlobStoringAwsModule : AbpModule
{
}

public class AwsBlobProvider : IBlobContainer
{
    public string AccessKeyId, SecretAccessKey, ProfileName, ProfilesLocation, Region, Name, Policy, ContainerName;
    public bool UseCredentials, UseTemporaryCredentials, UseTemporaryFederatedCredentials, CreateContainerIfNotExists;
    public int DurationSeconds;

    private async Task<AmazonS3Client> GetClientAsync()
    {
        AWSCredentials credentials = UseCredentials
            ? new BasicAWSCredentials(AccessKeyId, SecretAccessKey)
            : new CredentialProfileStoreChain(ProfilesLocation).TryGetAWSCredentials(ProfileName, out var profile) ? profile : null;
        var client = new AmazonS3Client(credentials, RegionEndpoint.GetBySystemName(Region));
        if (CreateContainerIfNotExists)
        {
            try
            {
                await client.HeadBucketAsync(new HeadBucketRequest { BucketName = ContainerName });
            }
            catch (AmazonS3Exception e) when (e.StatusCode == HttpStatusCode.NotFound)
            {
                await client.PutBucketAsync(ContainerName);
            }
        }
        return client;
    }

    /// <summary>
    /// Overwrites any object of the same name and uses the bare name as key; ABP's provider refuses
    /// an existing blob unless told to override, and prefixes keys with host or tenant paths.
    /// </summary>
    public async Task SaveAsync(string name, Stream stream) => await (await GetClientAsync()).PutObjectAsync(
        new PutObjectRequest { BucketName = ContainerName, Key = name, InputStream = stream, UseChunkEncoding = false });

    public async Task<Stream> GetAsync(string name) => (await (await GetClientAsync()).GetObjectAsync(ContainerName, name)).ResponseStream;
}
