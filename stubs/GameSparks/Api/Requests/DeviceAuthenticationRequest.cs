// Stand-in for the GameSparks SDK's DeviceAuthenticationRequest: signs the device's player in.
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Authenticates the player of this device, creating one on first use.
    /// </summary>
    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest()
            : base("DeviceAuthenticationRequest", data => new AuthenticationResponse(data))
        {
        }
    }
}
