/*
 * Carries the products affected by a colour pick together with that colour, both as a hex string
 * and as separate R, G and B values.
 */
using System;
using System.Collections.Generic;
using Jalvifen.Model.Sync;

namespace Jalvifen.ViewModels
{
	public class ColorPickedEventsArgs : EventArgs
	{
		public List<ProductModel> Products { get; }

		public string Hex { get; }

		public int R { get; }
		public int G { get; }
		public int B { get; }

		/// <summary>
		/// Stores the products list reference as passed, so later changes to that list are visible
		/// through Products.
		/// </summary>
		public ColorPickedEventsArgs(List<ProductModel> products, string hex, int r, int g, int b)
		{
		    Products = products;
			Hex = hex;
			R = r;
			G = g;
			B = b;
		}
	}
}
