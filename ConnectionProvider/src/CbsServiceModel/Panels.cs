/*
 * GET request DTOs for panels: PanelGet fetches one panel by its route id, and PanelLookup returns
 * a list of PanelResponse records.
 */
using ServiceStack;
using System.Collections.Generic;

namespace ConnectionProvider.CbsServiceModel
{
    public class PanelResponse
    {
        public string PanelId { get; set; }
        public string FriendlyName { get; set; }
        public string AccountNumber { get; set; }
        public string Destination { get; set; }
        public bool HasValidLicense { get; set; }
        public bool Connected { get; set; }
        /// <summary>
        /// Held as a string rather than as a date type.
        /// </summary>
        public string ExpirationDate { get; set; }
        public string PanelIp { get; set; }
    }

	[Route("/v1/panels/{PanelId}", "GET")]
	public class PanelGet : IReturn<PanelResponse>
	{
		public string PanelId { get; set; }
	}
	/// <summary>
	/// Has no properties, so this request sends no filter.
	/// </summary>
	[Route("/v1/panels", "GET")]
	public class PanelLookup : IReturn<List<PanelResponse>>
	{
	}

}
