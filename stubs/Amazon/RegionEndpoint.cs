/*
 * Stand-in for the AWS SDK's region and Cognito credentials (Amazon, Amazon.CognitoIdentity),
 * written for this game's headless build from AnalyticsManager: nothing is asked of AWS, so neither
 * holds anything.
 */
namespace Amazon
{
	public class RegionEndpoint
	{
		public static readonly RegionEndpoint USEast1 = new RegionEndpoint();

		RegionEndpoint() { }
	}
}

namespace Amazon.CognitoIdentity
{
	public class CognitoAWSCredentials
	{
		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region) { }
	}
}
