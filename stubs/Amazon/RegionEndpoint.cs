/*
 * Stand-in for the AWS SDK's region and Cognito credentials (Amazon, Amazon.CognitoIdentity),
 * written for this game's headless build from AnalyticsManager: kept as given, nothing is asked of AWS.
 */
namespace Amazon
{
	public class RegionEndpoint
	{
		public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");

		public string SystemName { get; private set; }

		RegionEndpoint(string systemName) { SystemName = systemName; }
	}
}

namespace Amazon.CognitoIdentity
{
	public class CognitoAWSCredentials
	{
		public string IdentityPoolId { get; private set; }
		public RegionEndpoint Region { get; private set; }

		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
		{
			IdentityPoolId = identityPoolId;
			Region = region;
		}
	}
}
