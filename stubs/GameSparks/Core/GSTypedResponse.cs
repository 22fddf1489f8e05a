// Stand-in for the GameSparks SDK's GSTypedResponse: the common base of every response.
namespace GameSparks.Core
{
    /// <summary>
    /// A response body as the server sent it: errors live under "error", cloud-script output under
    /// "scriptData".
    /// </summary>
    public class GSTypedResponse
    {
        readonly GSData response;

        public GSTypedResponse(GSData response)
        {
            this.response = response ?? new GSData();
        }

        public GSData BaseData
        {
            get { return response; }
        }

        public bool HasErrors
        {
            get { return response.ContainsKey("error"); }
        }

        public GSData ScriptData
        {
            get { return response.GetGSData("scriptData"); }
        }

        public string JSONString
        {
            get { return response.JSON; }
        }
    }
}
