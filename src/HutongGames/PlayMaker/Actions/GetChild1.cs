/*
 * Finds the first descendant of the owner with a given name and stores it, or stores null when
 * none matches. OnEnter passes the target and name to DoGetChildByName and finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_GameObject")]
	[Tooltip("Finds the Child of a GameObject by Name and/or Tag. Use this to find attach points etc. NOTE: This action will search recursively through all children and return the first match; To find a specific child use Find Child.")]
	public class GetChild1 : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject to search.")]
		public FsmOwnerDefault gameObject;

		[Tooltip("The name of the child to search for.")]
		public FsmString childName;

		[UIHint(UIHint.Variable)]
		[RequiredField]
		[Tooltip("Store the result in a GameObject variable.")]
		public FsmGameObject storeResult;

		public override void Reset()
		{
			gameObject = null;
			childName = string.Empty;
			storeResult = null;
		}

		public override void OnEnter()
		{
			storeResult.Value = DoGetChildByName(Fsm.GetOwnerDefaultTarget(gameObject), childName.Value);
			Finish();
		}

		/// <summary>
		/// Depth-first pre-order search: each child's name is tested before its own subtree, and
		/// its later siblings only after that subtree. The root itself is never compared.
		/// </summary>
		private static GameObject DoGetChildByName(GameObject root, string name)
		{
			if (root == null)
			{
				return null;
			}

			foreach (Transform transform in root.transform)
			{
				// An empty or null name never matches, so the whole tree is walked and null is
				// returned.
				if (!string.IsNullOrEmpty(name) && transform.name == name)
				{
					return transform.gameObject;
				}

				// Returning only a non-null result lets the loop go on to the next sibling when a
				// subtree has no match.
				GameObject go = DoGetChildByName(transform.gameObject, name);
				if (go != null)
				{
					return go;
				}
			}
			return null;
		}
	}
}
