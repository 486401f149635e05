using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;
using System.Resources;

namespace C1.Framework
{
	/// <summary>
	/// Utility methods to load embedded resources.
	/// </summary>
	public class ResourceLoader
	{
		/// <summary>
		/// Gets an embedded image stored as an embedded resource in the calling assembly.
		/// Note that to embedded an image in a .NET assembly, the images must be added
		/// as an embedded resource to the the calling control. For instance, MyAssembly.MyImage.gif can be accessed
		/// as GetImage("MyImage.gif").
		/// </summary>
		/// <param name="name">Image name.</param>
		/// <returns>The resource as an System.Drawing.Image object.</returns>
		public static Image GetImage(string name)
		{
		    // The entry assembly is searched first, then this library's; GetEntryAssembly is null
		    // under an unmanaged host, which GetImages turns into null.
		    Image im = GetImage(Assembly.GetEntryAssembly(), name);
		    if (im == null)
		    {
		        im = GetImage(Assembly.GetExecutingAssembly(), name);
		    }
		    return im;
		}

		/// <summary>
		/// Gets an embedded image stored as an embedded resource in the specified assembly.
		/// Note that to embedded an image in a .NET assembly, the images must be added
		/// as an embedded resource to the the calling control. For instance, MyAssembly.MyImage.gif can be accessed
		/// as GetImage("MyImage.gif").
		/// </summary>
		/// <param name="name">Image name.</param>
		/// <param name="a">Assembly.</param>
		/// <returns>The resource as an System.Drawing.Image object.</returns>
		public static Image GetImage(Assembly a, string name)
		{
			IDictionary images = GetImages(a);
			if (images == null)
			{
				return null;
			}
			Image img = images[name] as Image;
			if (img == null)
			{
				// Fallback suffix match, so "MyImage.gif" finds "MyAssembly.MyImage.gif". The
				// suffix need not start at a dot, and the first hit in table order wins.
				name = name.ToLower();
				foreach (string key in images.Keys)
				{
					if (key.ToLower().EndsWith(name))
					{
						img = images[key] as Image; break;
					}
				}
			}
			return img;
		}

	    /// <summary>
		/// Return a stream associated with a manifest resource.
		/// </summary>
		/// <param name="name">The name of the manifest resource being requested.</param>
		/// <returns>The manifest resource as a stream.</returns>
		public static Stream GetStream(string name)
		{
		    Stream str = GetStream(Assembly.GetEntryAssembly(), name);
		    if (str == null)
		    {
		        str = GetStream(Assembly.GetExecutingAssembly(), name);
		    }
		    return str;
		}

		/// <summary>
		/// Return a stream associated with a manifest resource.
		/// </summary>
		/// <param name="name">The name of the manifest resource being requested.</param>
		/// <param name="a">The assembly that contains the manifest resource.</param>
		/// <returns>The manifest resource as a stream.</returns>
		public static Stream GetStream(Assembly a, string name)
		{
		    if (a != null)
		    {
		        name = name.ToLower();
		        foreach (string key in a.GetManifestResourceNames())
		        {
		            // Suffix match ignoring case; the first matching name in manifest order is
		            // returned.
		            if (key.ToLower().EndsWith(name))
		            {
		                return a.GetManifestResourceStream(key);
		            }
		        }
		    }
		    return null;
		}

		/// <summary>
		/// Decodes the image from its string encoded representation.
		/// </summary>
        public static Image DecodeImage(string data)
        {
            // Throws FormatException if data is not valid base64.
            byte[] imageBytes = Convert.FromBase64String(data);
            // the image reads from its stream while it lives, so the stream stays open
            MemoryStream ms = new MemoryStream(imageBytes);
            return Image.FromStream(ms);
        }

		/// <summary>
		/// Gets a hashtable of images bundled in the entry assembly.
		/// </summary>
	    public static IDictionary GetImages()
        {
            return GetImages(Assembly.GetEntryAssembly());
        }

		/// <summary>
		/// Gets a hashtable of images bundled in the given assembly.
		/// </summary>
		/// <param name="a">Assembly to load images from.</param>
		/// <returns>A hashtable from image names (strings) to images
		/// (System.Drawing.Image objects).
		/// </returns>
		public static IDictionary GetImages(Assembly a)
		{
			if (a == null)
			{
				return null;
			}
			IDictionary Images = (IDictionary) ResourceLoader.resources[a.FullName];
			// Built on first request only; an assembly with no images still caches an empty table,
			// so later calls skip the scan.
			if (Images == null)
			{
				// Keys compare case-insensitively, so "Logo.PNG" and "logo.png" share one slot and
				// the later one wins.
				Images = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
				foreach (string name in a.GetManifestResourceNames())
				{
					if (name.EndsWith("resources"))
					{
						// A .resources file that fails to read adds nothing, and the remaining
						// resources are still scanned.
						try
						{
							ResourceReader rr = new ResourceReader(a.GetManifestResourceStream(name));
							foreach (DictionaryEntry item in rr)
							{
								if (item.Value is Image)
								{
									Images[item.Key] = item.Value;
								}
							}
						}
						catch { }
					}
					else
					{
						string nameLower = name.ToLower();
						if (nameLower.EndsWith(".bmp") || nameLower.EndsWith(".png")
							|| nameLower.EndsWith(".gif") || nameLower.EndsWith(".jpg")
							|| nameLower.EndsWith(".jpeg") || nameLower.EndsWith(".emf")
							|| nameLower.EndsWith(".wmf"))
						{
							Images[name] = Image.FromStream(a.GetManifestResourceStream(name));
						}
					}
				}
				resources[a.FullName] = Images;
			}
			return Images;
		}

		/// <summary>
		/// Cache of image tables keyed by assembly full name, so each assembly is scanned once and
		/// its images stay loaded for the life of the process.
		/// </summary>
		private static IDictionary resources = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

	}
}
