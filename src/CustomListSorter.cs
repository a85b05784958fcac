/*
 * At Awake, gives the sibling CategoryList a comparer that puts the category named "Help" first
 * and orders the rest by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomListSorter : MonoBehaviour {

	void Awake()
	{
		GetComponent<CategoryList>().sorter = new CustomCategoryComparer();
	}
	public class CustomCategoryComparer : IComparer<Category>
	{
		public int Compare(Category a, Category b)
		{
			// Two "Help" entries compare equal; otherwise [Maps, Help, Art] sorts to [Help, Art,
			// Maps].
			if(a.name.Equals("Help") && b.name.Equals(("Help")))
				return 0;
			if(a.name.Equals("Help"))
				return -1;
			if(b.name.Equals("Help"))
				return 1;
			return a.name.CompareTo(b.name);
		}
	}
}
