/*
 * Fades UI images, canvas groups and renderer materials by setting each one's alpha to the
 * transition percentage times the maximum alpha the parent recorded for it. Optionally starts the
 * target fully transparent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TransitionalObjects
{
	[Serializable]
	public class AlphaTransition : BaseTransition
	{
		public bool startFaded;

		public override void Initialise ()
		{
			// Time is zeroed and applied before base.Initialise runs, so the first state applied
			// is the one for time zero.
			if (startFaded) {
				//设置初始透明度为0
				currentTime = 0f;
				Transition ();
			}

			base.Initialise ();
		}

		protected override void Transition (float transitionPercentage)
		{
			//修改透明度的过程
			for (int i = 0; i < parent.affectedImages.Length; ++i) {
				// Only images are null-checked. Images and canvas groups find their entries in
				// childrenMaxAlpha through their start offsets, while renderers read from index 0.
				// For example, a maximum of 0.8 at 50% gives an alpha of 0.4.
				if (parent.affectedImages [i] != null)
					parent.affectedImages [i].color = new Color (
            parent.affectedImages [i].color.r,
            parent.affectedImages [i].color.g,
            parent.affectedImages [i].color.b,
						transitionPercentage * parent.childrenMaxAlpha [parent.imageStartIndex + i]);
			}

			for (int i = 0; i < parent.affectedCanvasGroups.Length; ++i) {
				parent.affectedCanvasGroups [i].alpha = transitionPercentage *
          parent.childrenMaxAlpha [parent.canvasGroupStartIndex + i];
			}

			for (int i = 0; i < parent.affectedRenderers.Length; ++i) {
				parent.affectedRenderers [i].material.color = new Color (
          parent.affectedRenderers [i].material.color.r,
          parent.affectedRenderers [i].material.color.g,
          parent.affectedRenderers [i].material.color.b,
					transitionPercentage * parent.childrenMaxAlpha [i]);
			}
		}

		public override void Clone (BaseTransition other)
		{
			base.Clone (other);
			startFaded = ((AlphaTransition)other).startFaded;
		}
	}
}
