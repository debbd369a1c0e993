/*
 * Declares Unity property attributes for Spine fields: an abstract base carrying shared options
 * that is allowed only on fields, and an atlas-region attribute.
 */
using System;
using UnityEngine;
using Spine;

namespace Spine.Unity {
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class SpineAttributeBase : UnityEngine.PropertyAttribute {
		public bool fallbackToTextField = false;
		public string dataField = string.Empty;
		public string startsWith = string.Empty;
		public bool includeNone = true;
	}
	
	/// <summary>
	/// Derives from PropertyAttribute directly rather than SpineAttributeBase, so it has none of
	/// those shared options and stores only the atlas asset field name.
	/// </summary>
	public class SpineAtlasRegion : UnityEngine.PropertyAttribute {
		public string atlasAssetField;

		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}
}
