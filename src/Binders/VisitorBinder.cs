/*
 * Shows a Visitor for the PassportModel at m_targetPath as a child of this object. A new Visitor
 * is created asynchronously only when the passport id or variation differs from the one shown, and
 * a null passport removes it. The index counter stamps each request. A creation that finishes
 * after a newer request or a removal is therefore destroyed instead of shown.
 */
namespace President.Binders {
	using UnityEngine;
	using System.Collections.Generic;
	using President.Models;
	using System.Collections;
	using President.Grid;
	
	/// <summary>
	/// ビジターを流し込む
	/// </summary>
	public class VisitorBinder : Binder
	{
		[SerializeField]
		protected string m_targetPath;

		Visitor visitor;
		
		int index;

		public override IEnumerable<string> GetTargets()
		{
			yield return m_targetPath;
		}

	
		public override void Refresh()
		{
			var passport = GetValue<PassportModel>(m_targetPath);

			if (passport != null) {

				if (visitor == null  || visitor.model == null || visitor.model.passportId != passport.passportId || visitor.model.variationNum != passport.variationNum) {
					
					if (visitor != null) {
						Destroy(visitor.gameObject);
					}

					// For example, if passport A is requested and then B before A has loaded,
					// index goes 1 then 2, so A's callback sees 1 and destroys its visitor.
					index++;
					
					int currentIndex = index;

					Visitor.Create(passport, (v, holder, error) =>
					{
						if (currentIndex == index) {
							// The visitor gets a placeholder model carrying only the passport id and
							// variation, for display.
							v.model = new VisitorModel(string.Empty, 0, passport.passportId, passport.variationNum, 0, new RatingModel().SetDummy(1), 1, false, false, false);
							visitor = v;
							visitor.transform.parent = transform;
							visitor.transform.localPosition = Vector3.zero;
							visitor.transform.localRotation = Quaternion.identity;
							visitor.transform.localScale = Vector3.one;
							visitor.gameObject.SetLayerRecursively(this.gameObject.layer);
							visitor.stateManager.Enter<VisitorIdle>();
						}
						else {
							Destroy(v.gameObject);
						}
					});
				}
			}
			else {
				if (visitor != null) {
					Destroy(visitor.gameObject);
				}

				index++;
			}
		}
	}
}
