/*
 * Scene singleton holding TextMeshPro font assets and their material lists, one pair each for
 * standard, Arabic, Korean, Russian, Chinese, Hebrew and Thai text. Other code reads them through
 * the static Instance.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class FontsAssets : MonoBehaviour {
	public static FontsAssets Instance;

	public TMP_FontAsset standardFont;
	public TMP_FontAsset arabicFont;
	public TMP_FontAsset koreanFont;
	public TMP_FontAsset russianFont;
	public TMP_FontAsset chineseFont;
	public TMP_FontAsset hebrewFont;
	public TMP_FontAsset thaiFont;

	public List<Material> standardMaterials;
	public List<Material> arabicMaterials;
	public List<Material> koreanMaterials;
	public List<Material> russianMaterials;
	public List<Material> chineseMaterials;
	public List<Material> hebrewMaterials;
	public List<Material> thaiMaterials;


	void Awake() {
		// The last FontsAssets to wake replaces any earlier one as Instance.
		Instance = this;
	}
}
