using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Xunit;

namespace C1.Win.ZalvoZa.Tests
{
    public class DesignTests
    {
        [Fact]
        public void PanelsAreSitedInTheContainersContainerUnderUniqueNames()
        {
            using (Container components = new Container())
            using (ZalvoZa sc = new ZalvoZa())
            {
                components.Add(sc, "sc");
                components.Add(new Component(), "c1SplitterPanel2");
                C1SplitterPanel own = new C1SplitterPanel { Name = "folders" };
                C1SplitterPanel first = new C1SplitterPanel();
                C1SplitterPanel clash = new C1SplitterPanel { Name = "folders" };
                sc.Panels.Add(own);
                sc.Panels.Add(first);
                sc.Panels.Add(clash);

                Assert.All(sc.Panels, p => Assert.Same(components, p.Site.Container));
                Assert.Equal(new[] { "folders", "c1SplitterPanel1", "c1SplitterPanel3" },
                    sc.Panels.Select(p => p.Site.Name));
                Assert.Equal(5, components.Components.Count);
            }
        }

        [Fact]
        public void UnresolvableDesignersFallBackToControlDesigner()
        {
            using (DesignContainer components = new DesignContainer())
            using (ZalvoZa sc = new ZalvoZa())
            {
                components.Add(sc);
                C1SplitterPanel panel = new C1SplitterPanel();
                sc.Panels.Add(panel);

                components.Resolves = false;
                Assert.StartsWith("System.Windows.Forms.Design.ControlDesigner,", DesignerOf(sc));
                Assert.StartsWith("System.Windows.Forms.Design.ControlDesigner,", DesignerOf(panel));

                components.Resolves = true;
                Assert.StartsWith("C1.Win.ZalvoZa.Design.SplitContainerDesigner,", DesignerOf(sc));
                Assert.StartsWith("System.Windows.Forms.Design.PanelDesigner,", DesignerOf(panel));
            }
        }

        [Fact]
        public void ImageCollectionKeysImportsNotifiesClonesAndSerializes()
        {
            ImageCollection images = new ImageCollection(null);
            List<string> changes = new List<string>();
            images.ListChanged += (s, e) => changes.Add(e.ListChangedType + " " + e.NewIndex);
            using (ImageList list = new ImageList())
            {
                list.Images.Add("Close", new Bitmap(9, 9));
                list.Images.Add("Open", new Bitmap(9, 9));
                images.Add(list);
            }
            Assert.Equal(new[] { "Close", "Open" }, images.Cast<ImageEntry>().Select(e => e.Key));
            ImageCollection imported = new ImageCollection(null);
            Func<Color, Bitmap> filled = c => { Bitmap b = new Bitmap(9, 9); using (Graphics g = Graphics.FromImage(b)) g.Clear(c); return b; };
            using (ImageList list = new ImageList())
            {
                // a keyless image and two under one key: each entry gets its own image
                list.Images.Add(filled(Color.Red));
                list.Images.Add("Twice", filled(Color.Lime));
                list.Images.Add("Twice", filled(Color.Blue));
                imported.Add(list);
            }
            Assert.Equal(new[] { Color.Red.ToArgb(), Color.Lime.ToArgb(), Color.Blue.ToArgb() },
                imported.Cast<ImageEntry>().Select(e => ((Bitmap)e.Image).GetPixel(4, 4).ToArgb()));
            Assert.Equal(1, images.IndexOf("OPEN"));
            Assert.Equal("Close", images["close"].Key);
            Assert.Null(images["Save"]);

            ImageEntry save = new ImageEntry("Save", new Bitmap(5, 3));
            images[0] = save;
            images.Remove(save);
            images.Clear();
            Assert.Equal(new[] { "ItemAdded 0", "ItemAdded 1", "ItemChanged 0", "ItemDeleted 0", "Reset -1" }, changes);

            ImageEntry clone = (ImageEntry)((ICloneable)save).Clone();
            Assert.NotSame(save, clone);
            Assert.Equal("Save", clone.Key);
            Assert.Same(save.Image, clone.Image);

            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, save);
                stream.Position = 0;
                ImageEntry copy = (ImageEntry)formatter.Deserialize(stream);
                Assert.Equal("Save", copy.Key);
                Assert.Equal(new Size(5, 3), copy.Image.Size);
            }

            InstanceDescriptor descriptor = (InstanceDescriptor)TypeDescriptor.GetConverter(save)
                .ConvertTo(save, typeof(InstanceDescriptor));
            ImageEntry built = (ImageEntry)descriptor.Invoke();
            Assert.Equal("Save", built.Key);
            Assert.Same(save.Image, built.Image);
        }

        private static string DesignerOf(IComponent component)
        {
            return TypeDescriptor.GetAttributes(component).OfType<DesignerAttribute>()
                .Single(a => a.DesignerBaseTypeName.StartsWith(typeof(IDesigner).FullName)).DesignerTypeName;
        }

        // a designer host's container: its sites answer ITypeResolutionService
        private sealed class DesignContainer : Container, ITypeResolutionService
        {
            internal bool Resolves;

            protected override object GetService(Type service)
            {
                return service == typeof(ITypeResolutionService) ? this : base.GetService(service);
            }

            public Type GetType(string name) => Resolves ? typeof(object) : null;
            public Type GetType(string name, bool throwOnError) => GetType(name);
            public Type GetType(string name, bool throwOnError, bool ignoreCase) => GetType(name);
            public Assembly GetAssembly(AssemblyName name) => null;
            public Assembly GetAssembly(AssemblyName name, bool throwOnError) => null;
            public string GetPathOfAssembly(AssemblyName name) => null;
            public void ReferenceAssembly(AssemblyName name) { }
        }
    }
}
