/*
 * Loads the asset at the bundle's first listed name, typed as the requested Object subtype.
 */
using System;
using UnityEngine;

public static class AssetBundleExtensions
{
	public static Type GetMainAsset<Type>(this AssetBundle self) where Type : UnityEngine.Object
	{
		return self.LoadAsset<Type>(self.GetAllAssetNames()[0]);
	}
}
