using System.Collections.Generic;
using Ixdalin.Core.Enumerations;
using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    /// <summary>
    /// Capacities per panel model. Relays A, B and C, where a model has them, are outputs 253, 254
    /// and 255. A model not in the table gets the capacities of a small panel (8 areas, 64 points,
    /// no outputs or doors).
    /// </summary>
    public class PanelTypeFeaturesProvider
    {
        private static readonly Dictionary<ProductIds, PanelTypeFeatures> Features = new Dictionary<ProductIds, PanelTypeFeatures>();

        static PanelTypeFeaturesProvider()
        {
            Add(PanelFamily.Gen3, 32, 246, 128, 8, true, ProductIds.D9412AndD9412G, ProductIds.D9412Gv2AndD9412Gv3Step1,
                ProductIds.D9412Gv3Step2, ProductIds.D9412Gv4Step3, ProductIds.D9412Gv4Step4, ProductIds.D9412Gv4,
                ProductIds.D9412GV4, ProductIds.D9412GV4Mode2, ProductIds.D9412GV43100, ProductIds.D9412GV3Rps,
                ProductIds.Gv3U9480Rps, ProductIds.Gv4U9480, ProductIds.Gv4U9480Mode2, ProductIds.Gv5_3000);
            Add(PanelFamily.Gen3, 8, 75, 64, 2, true, ProductIds.D7412AndD7412G, ProductIds.D7412Gv2AndD7412Gv3Step1,
                ProductIds.D7412Gv3Step2, ProductIds.D7412Gv4Step3, ProductIds.D7412Gv4Step4);
            Add(PanelFamily.Gen3, 8, 246, 128, 0, true, ProductIds.D9112);
            Add(PanelFamily.Gen3, 1, 40, 24, 0, true, ProductIds.D7212, ProductIds.D7212G, ProductIds.D7212Gv2AndD7212Gv3Step1,
                ProductIds.D7212Gv3Step2, ProductIds.D7212Gv4Step3);
            Add(PanelFamily.Gen3, 32, 599, 599, 32, false, ProductIds.B9512, ProductIds.B9612G, ProductIds.B10099600, ProductIds.B10109600);
            Add(PanelFamily.Gen3, 8, 99, 99, 8, false, ProductIds.B8512, ProductIds.B8612G);
            Add(PanelFamily.Gen3, 6, 96, 85, 0, false, ProductIds.B6512, ProductIds.B6612);
            Add(PanelFamily.Gen3, 4, 48, 43, 0, false, ProductIds.B5512, ProductIds.B5612);
            Add(PanelFamily.Gen3, 2, 28, 27, 0, false, ProductIds.B4512, ProductIds.B4612);
            Add(PanelFamily.Gen3, 1, 16, 3, 0, false, ProductIds.B3512);
            Add(PanelFamily.S4, 1, 32, 8, 0, false, ProductIds.Solution2000, ProductIds.Solution2100);
            Add(PanelFamily.S4, 8, 144, 32, 0, false, ProductIds.Solution3000, ProductIds.Solution3100, ProductIds.Solution,
                ProductIds.SolutionLc5000, ProductIds.Bracket);
            Add(PanelFamily.S4, 32, 256, 64, 16, false, ProductIds.Solution4000, ProductIds.Modular5000, ProductIds.Modular6000,
                ProductIds.Modular6000v23);
            Add(PanelFamily.Magellan, 2, 16, 3, 0, false, ProductIds.Amax2000, ProductIds.Amax2000Plus, ProductIds.Amax2100);
            Add(PanelFamily.Magellan, 4, 32, 8, 0, false, ProductIds.Amax3000, ProductIds.Conettix, ProductIds.FPD7024);
            Add(PanelFamily.Magellan, 16, 64, 20, 0, false, ProductIds.Amax4000, ProductIds.Amax, ProductIds.AmaxPanel,
                ProductIds.AmaxLc5000Standard, ProductIds.AmaxLc5000Compact, ProductIds.AmaxLc5000Smart);
            // The demo panel: the areas, points, outputs and doors that the demo service names.
            Add(PanelFamily.Magellan, 3, 7, 2, 4, false, ProductIds.DemoPanel, ProductIds.Bp32);
        }

        public PanelTypeFeatures GetFeatures(ProductIds productId)
        {
            PanelTypeFeatures features;
            if (!Features.TryGetValue(productId, out features))
            {
                features = Make(PanelFamily.Gen3, 8, 64, 0, 0, false);
            }
            return Make(features.PanelFamily, features.NumberOfAreas, features.NumberOfPoints, features.NumberOfOffboardOutputs,
                features.NumberOfDoors, features.HasRelaysABC);
        }

        private static void Add(PanelFamily family, int areas, int points, int outputs, int doors, bool relaysAbc, params ProductIds[] productIds)
        {
            foreach (var productId in productIds)
            {
                Features[productId] = Make(family, areas, points, outputs, doors, relaysAbc);
            }
        }

        private static PanelTypeFeatures Make(PanelFamily family, int areas, int points, int outputs, int doors, bool relaysAbc)
        {
            return new PanelTypeFeatures
            {
                PanelFamily = family,
                NumberOfAreas = areas,
                NumberOfPoints = points,
                NumberOfOffboardOutputs = outputs,
                NumberOfDoors = doors,
                HasRelaysABC = relaysAbc,
                RelayAAddress = relaysAbc ? 253 : 0,
                RelayBAddress = relaysAbc ? 254 : 0,
                RelayCAddress = relaysAbc ? 255 : 0,
                AllowsPointsInTwoAreas = family == PanelFamily.S4
            };
        }
    }
}
