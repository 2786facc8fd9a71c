/*
 * Serializable question or answer content: a localization text id and optional raster and vector
 * sprites.
 */
using System;
using UnityEngine;

namespace CyveVik.Activities.Modules.Questions.Model.Data
{
	[Serializable]
	public class ContentData
	{
		[SerializeField] public string _textId = null;
		[SerializeField] public Sprite _spriteRaster = null;
		[SerializeField] public Sprite _spriteVector = null;
	}
}
