/*
 * Tests whether a rectangle, moved to the container's top-left corner, fits inside it. Rectangle
 * is a struct passed by value, so only the out overload hands back the moved copy.
 */
using System;
using System.Drawing;
using System.Linq;

namespace Galsavel.Framework.Collections {
	public static class RectangleExtensionMethods {
		public static bool TryFit(this Rectangle rectangle, Rectangle container) {
			rectangle.X = container.X;
			rectangle.Y = container.Y;
			return container.Contains(rectangle);
		}

		public static bool TryFit(this Rectangle rectangle, Rectangle container, out Rectangle result) {
			rectangle.X = container.X;
			rectangle.Y = container.Y;

			result = rectangle;

			return container.Contains(rectangle);
		}
	}
}
