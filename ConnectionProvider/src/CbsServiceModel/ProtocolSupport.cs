/*
 * GET request and response DTOs that query the state of protocol support.
 */
using ServiceStack;


namespace ConnectionProvider.CbsServiceModel
{
	public class ProtocolSupportResponse
	{
        public string State { get; set; }
    }

	[Route("/protocol_support", "GET")]
	public class ProtocolSupportGet : IReturn<ProtocolSupportResponse>
	{
        /// <summary>
        /// Not a route segment, so it is sent in the query string.
        /// </summary>
        public int ProtocolVersion { get; set; }
        public string ClientId { get; set; }
    }
}
