/*
 * Holds the product code and the name ZaldaRo.cdm as constants.
 */
namespace ZaldaRo.Core
{
	public static class ProductInfo
	{
		public const string PROD_CODE = "YOUR_PRODUCT_CODE";
        public const string CDM_FILE = "ZaldaRo.cdm";
	}
}
