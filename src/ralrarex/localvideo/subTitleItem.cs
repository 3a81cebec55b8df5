/*
 * A list row for one subtitle entry that shows its text in a child "Label" and marks selection
 * with a child "sel" object. The highlight shows only while the row is selected, and it is hidden
 * when the row loses focus.
 */
using UnityEngine;

namespace ralrarex.localvideo
{
	public class subTitleItem : PageItemBase
	{
		private UILabel nameTxt;

		private GameObject selObj;

		private string path;

		private void Awake()
		{
			// Child lookups are by exact name, so the prefab must have "Label" and "sel" children.
			nameTxt = base.transform.Find("Label").gameObject.GetComponent<UILabel>();
			selObj = base.transform.Find("sel").gameObject;
			selObj.SetActive(false);
		}

		public override void SetData(object data)
		{
			// SetData can run before Awake has filled the fields, so the lookups are repeated
			// here.
			if (nameTxt == null)
			{
				nameTxt = base.transform.Find("Label").gameObject.GetComponent<UILabel>();
				selObj = base.transform.Find("sel").gameObject;
			}
			base.gameObject.SetActive(true);
			// Whatever object is passed becomes its string form; subTitleWin passes the subtitle
			// names.
			path = data.ToString();
			nameTxt.text = path;
			Util.LabelWarp(nameTxt);
		}

		public override object GetData()
		{
			return path;
		}

		public override void SetFocus(bool isFocus)
		{
			// Focus alone never shows the highlight, but losing focus hides it even for a selected
			// row.
			if (isFocus)
			{
				if (base.isSelected)
				{
					selObj.gameObject.SetActive(true);
				}
			}
			else
			{
				selObj.gameObject.SetActive(false);
			}
		}

		public override void SetSelect(bool bFlag)
		{
			// The callback runs before isSelected changes, so listeners still see the old state.
			if (OnSelectItem != null)
			{
				OnSelectItem(bFlag, this);
			}
			if (bFlag)
			{
				base.isSelected = true;
				selObj.gameObject.SetActive(true);
			}
			else
			{
				base.isSelected = false;
				selObj.gameObject.SetActive(false);
			}
		}

		public override void SetClick()
		{
			nameTxt.color = Color.white;
		}
	}
}
