/*
 * Serializable holder for the recipe rows, empty by default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 合成配方表。
/// </summary>
[System.Serializable]
public class ConfRecipeInfoTemplate
{
	public RecipeInfoTemplate[] m_RecipeInfoTemplates = new RecipeInfoTemplate[0];
}
