/*
 * Contract for a custom native template ad: read its template id and its assets by name as text or
 * image bytes, and report clicks and impressions.
 */
using System.Collections.Generic;

using GoogleMobileAds.Api;
using UnityEngine;
using GoogleMobileAds.Common;


namespace GoogleMobileAds.Common
{
	public interface ICustomNativeTemplateClient
	{
		string GetTemplateId();
		
		byte[] GetImageByteArray(string key);

		List<string> GetAvailableAssetNames();

		string GetText(string key);

		void PerformClick(string assetName);

		void RecordImpression();
	}
}
