using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;

namespace ZaldaRo.Presentation {
   /// <summary>
   /// Manages the application icons.
   /// </summary>
   public class Icons {
      private static ArrayList _icons;
      private static ImageList _images;
      private static bool _isInitialised = false;

      // Icons
      public static int SAVE_PROJECT;
      public static int OPEN_PROJECT;
      public static int NEW_PROJECT;
      public static int EXIT;
      public static int BUILD_PROJECT;
      public static int VALIDATE_PROJECT;
      public static int HELP;
      public static int MOVE_UP;
      public static int MOVE_DOWN;

      /// <summary>
      /// Private constructor.
      /// </summary>
      private Icons() {
         // Blank constructor
      }

      /// <summary>
      /// Gets the image list with the icon list.
      /// </summary>
      public static ImageList Images {
         get { return _images; }
      }

      /// <summary>
      /// Adds an icon from the project to the images collection.
      /// </summary>
      /// <param name="iconName">The name of the icon to add (without the extension).</param>
      private static void AddIcon(string iconName, ref int memberVar) {
         System.IO.Stream stream;
         Icon iconData;
         Bitmap iconImage;
         string sIconName;

         // Read from the assembly
         sIconName = "ZaldaRo.Presentation.Icons." + iconName + ".ico";
         stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(sIconName);

         // If we didn't get back a stream return
         if (stream == null) {
            // A missing resource leaves the index at 0, so that slot falls back to whichever icon
            // loaded first, not to null.
            memberVar = 0;
            return;
         }

         // Create the icon and images
         iconData = new Icon(stream);
         // The image is made from the icon, since reading the icon has used up the stream. The
         // icon list and the image list grow together, so one index serves both.
         iconImage = iconData.ToBitmap();

         // Store in internal collections
         _icons.Add(iconData);
         _images.Images.Add(iconImage);

         // Store the index in the member variable, this will allow one to use e.g. HELP
         memberVar = _images.Images.Count - 1;
      }

      /// <summary>
      /// Returns an Icon from the specified icons index.
      /// </summary>
      /// <param name="iIndex">The index for which to look up the item.</param>
      /// <returns>An icon or null if not founnd.</returns>
      /// <remarks>Icon indexes are stored as static members of this class.</remarks>
      public static Icon GetIcon(int iIndex) {
         // A negative index is not checked here and still reaches the list indexer.
         if (_icons == null || iIndex >= _icons.Count) {
            return null;
         }
         return (Icon)_icons[iIndex];
      }

      /// <summary>
      /// Returns an Image from the specified icons index.
      /// </summary>
      /// <param name="iIndex">The index for which to look up the item.</param>
      /// <returns>The resulting image or null if none are found.</returns>
      /// <remarks>Icon indexes are stored as static members of this class.</remarks>
      public static Image GetImage(int iIndex) {
         if (_images == null || iIndex >= _images.Images.Count) {
            return null;
         }
         return _images.Images[iIndex];
      }

      /// <summary>
      /// Initialises the Icons class.
      /// </summary>
      public static void Initialise() {
         // Calling this a second time does nothing. Until the first call, Images is null and both
         // lookups return null.
         if (_isInitialised) {
            return;
         }

         _isInitialised = true;
         _icons = new ArrayList();
         _images = new ImageList();

         // Every image is shown at 16 by 16 with 32-bit colour, so the alpha channel of the icons
         // is kept.
         _images.ImageSize = new Size(16, 16);
         _images.ColorDepth = ColorDepth.Depth32Bit;
         _images.TransparentColor = Color.Transparent;

         // The order of these calls sets the index stored in each public field.
         AddIcon("saveProject", ref SAVE_PROJECT);
         AddIcon("openProject", ref OPEN_PROJECT);
         AddIcon("newProject", ref NEW_PROJECT);
         AddIcon("exit", ref EXIT);
         AddIcon("buildProject", ref BUILD_PROJECT);
         AddIcon("validateProject", ref VALIDATE_PROJECT);
         AddIcon("help", ref HELP);
         AddIcon("moveUp", ref MOVE_UP);
         AddIcon("moveDown", ref MOVE_DOWN);
      }
   }
}
