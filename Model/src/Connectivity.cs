/*
 * Holds one connectivity configuration as plain settable properties: brand, platform list, price
 * point family and points, support flags, allowed private label ids and feature switches, with no
 * logic linking them.
 */
using System.Collections.Generic;

namespace Model
{
public class Connectivity
{
	public ProductInformationBrand ProductInformationBrand {
		get;
		set;
	}

	/// <summary>
	/// Collection properties start as empty lists, so readers can iterate them without null checks
	/// unless a caller assigns null.
	/// </summary>
	public List<ProductInformationPlatform> ProductInformationPlatform {
		get;
		set;
	} = new List<ProductInformationPlatform>();

	public ProductInformationPricePointFamily ProductInformationPricePointFamily {
		get;
		set;
	}

	public List<ProductInformationPricePoint> ProductInformationPricePoint {
		get;
		set;
	} = new List<ProductInformationPricePoint>();

	public bool IsPrivateLabelHIsSupported {
		get;
		set;
	}

	public bool IsNativeBrandHIsSupported {
		get;
		set;
	}

    public List<int> AllowedPrivateLabelId
    {
        get;
        set;
    } = new List<int>();

	public bool TSGVolumeDisabled {
		get;
		set;
	}

	public bool RSRDisabled {
		get;
		set;
	}

	public bool CloudDisabled {
		get;
		set;
	}

	public List<string> StandardFeaturesDisabled {
		get;
		set;
	} = new List<string>();
}
}
