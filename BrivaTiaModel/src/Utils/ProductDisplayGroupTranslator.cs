using ServiceModel.Enumerations;
using Ixdalin.Core.Enumerations;
namespace BrivaTia.Model.Utils
{
    /// <summary>
    /// Builds lookup keys by adding a product-specific suffix to a display value.
    /// </summary>
    public static class ProductDisplayGroupTranslator
    {
        /// <summary>
        /// Translates a value to its corresponding product lookup value.
        /// </summary>
        /// <param name="value">The value to translate.</param>
        /// <param name="productId">The product ID.</param>
        /// <returns>The translated lookup value.</returns>
        public static string TranslateToLookupString(string value, ProductIds productId) {
            // Satellite, Adsorption and HydrogenPlant keep the value unchanged; every other
            // product, including any added to ProductIds later, gets "_Step4" appended.
            string productSpecificExtension;
            switch (productId) {
                case ProductIds.Satellite:
                case ProductIds.Adsorption:
                case ProductIds.HydrogenPlant:
                    productSpecificExtension = "";
                    break;

                default:
                    productSpecificExtension = "_Step4";
                    break;
            }

            // For example "Temp" becomes "Temp_Step4" for a default product. A null value still
            // yields just the extension.
            return value + productSpecificExtension;
        }
    }
}
