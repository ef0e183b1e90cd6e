/*
 * POST request and response DTOs that open a connection to a panel.
 */
using ServiceStack;

namespace ConnectionProvider.CbsServiceModel
{
    public class PanelConnectionResponse
    {
        public string RelayAddress { get; set; }
    }

	[Route("/v1/panels/{PanelId}/connections", "POST")]
	public class PanelConnectionGet : IReturn<PanelConnectionResponse>
	{
		/// <summary>
		/// Bound from the {PanelId} segment of the route.
		/// </summary>
		public string PanelId { get; set; }
		public string RelayProtocol { get; set; }
	}

}
