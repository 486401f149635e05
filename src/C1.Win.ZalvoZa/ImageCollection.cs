/*
 * Keeps an ordered list of keyed images for a component and raises a ListChanged event on each
 * change. It also supplies what a designer needs to create, edit and save entries. ImageCollection
 * builds on CollectionBase: after each clear, insert, remove or set, its completion hooks raise
 * the matching ListChangedEventArgs, and key lookups scan the entries case-insensitively.
 * ImageEntry pairs a key with an image, can be built from files chosen in an open-file dialog, and
 * is saved and restored under the names "Key" and "Image". ImageEntryTypeConverter lets designer
 * code generation recreate an entry through its (string, Image) constructor.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win;
using System.Drawing;

namespace C1.Win.ZalvoZa
{
	[Editor("C1.Win.ZalvoZa.Design.ImageCollectionEditor, C1.Win.ZalvoZa.4.Design, Version=4.0.20143.9", typeof(System.Drawing.Design.UITypeEditor))] 
	public class ImageCollection : CollectionBase
	{
		#region Constructor

		public ImageCollection(Component owner)
		{
			_owner = owner;
		}

		#endregion Constructor

		#region Methods
		#region protected
		#region methods
		#region event raisers
		protected virtual void OnListChanged(ListChangedEventArgs e)
		{
			// The event is raised only when a handler is subscribed, with the collection itself as
			// sender.
			if (_listChanged != null)
				_listChanged(this, e);
		}
		/// <summary>
		/// Clear
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			// Reset is sent with index -1 because a clear affects no single position.
			this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			// The completion hooks run after CollectionBase has changed its inner list, so
			// handlers already see the new item at index.
			this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			// Index is the position the removed item held; it is no longer in the list.
			this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
		}
		#endregion event raisers
		#endregion methods
		#endregion protected

		#region public
		#region methods
        #region events
		/// <summary>
		/// Explicit accessors store subscriptions in _listChanged, which OnListChanged invokes.
		/// </summary>
		public event ListChangedEventHandler ListChanged
		{
			add { _listChanged += value; }
			remove { _listChanged -= value; }
		}
		#endregion events

		public int Add(ImageEntry entry)
		{
			// Going through List rather than InnerList makes CollectionBase call OnInsertComplete,
			// so ItemAdded is raised; the new index is returned.
			return this.List.Add(entry);
		}
		public int Add(string key, System.Drawing.Image image)
		{
			return Add(new ImageEntry(key, image));
		}
		public void Add(System.Windows.Forms.ImageList list)
		{
			// Each image becomes one entry under its ImageList key, in order, raising one
			// ItemAdded per image. Keys already present are not checked, so duplicates can be
			// added.
			for (int i = 0; i < list.Images.Count; i++)
			{
				Add(list.Images.Keys[i], list.Images[i]);
			}
		}
		public void Insert(int index, ImageEntry entry)
		{
			this.List.Insert(index, entry);
		}
		public void Remove(ImageEntry entry)
		{
			// ImageEntry does not override Equals, so only the same instance is found and removed.
			this.List.Remove(entry);
		}
		public ImageEntry this[int index]
		{
			get
			{
				return (ImageEntry)List[index];
			}
			set
			{
				List[index] = value;
			}
		}
		public int IndexOf(ImageEntry entry)
		{
			return this.List.IndexOf(entry);
		}
		public bool Contains(ImageEntry entry)
		{
			return this.List.Contains(entry);
		}
		public ImageEntry this[string key]
		{
			get
			{
				int index = IndexOf(key);
				// Returns null instead of throwing when no entry has the key.
				return (index < 0) ? null : (ImageEntry)List[index];
			}
		}
		public bool Contains(string key)
		{
			return IndexOf(key) > -1;
		}
		public int IndexOf(string key)
		{
			// Linear scan with ignore-case comparison, returning the first match. For keys
			// "open.png" and "Save.png", IndexOf("SAVE.PNG") gives 1 and an unknown key gives -1.
			for (int i = 0; i < this.List.Count; i++)
			{
				if (string.Compare(this[i].Key, key, true) == 0)
				{
					return i;
				}
			} 
			return -1;
		}
		#endregion methods
		#endregion public

		#region internal
		internal IDictionary GetHashTable()
		{
			// The keys are compared with invariant culture, ignoring case. Entries without an
			// image are left out, and a later entry overwrites an earlier one whose key differs
			// only in case, whereas IndexOf returns the first.
			Hashtable ht = new Hashtable(StringComparer.InvariantCultureIgnoreCase);
			foreach (ImageEntry me in this)
			{
				if (me.Image != null)
					ht[me.Key] = me.Image;
			}
			return ht;
		}
		#endregion internal
		#endregion Methods

		#region Properties
		#region public
		/// <summary>
		/// Pairs of description|pattern in the format OpenFileDialog.Filter expects.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string IMAGE_FILTER = "All Image Files|*.bmp;*.png;*.gif;*.jpg;*.dib;*.ico;*.cur;*.wmf;*.emf|Bitmaps (*.bmp;*.dib)|*.bmp;*.dib|Icons & Cursors (*.ico;*.cur)|*.ico;*.cur|Web Images (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png|Metafiles (*.wmf;*.emf)|*.wmf;*.emf|All Files (*.*)|*.*";
		#endregion public
		#endregion Properties

		#region Fields
		private System.ComponentModel.Component _owner;
		private System.ComponentModel.ListChangedEventHandler	_listChanged;
		#endregion Fields
	}

	[Serializable]
	[TypeConverter(typeof(ImageEntryTypeConverter))]
	public class ImageEntry : ICloneable, ISerializable
	{
		#region Constructor

		public ImageEntry(string key, System.Drawing.Image image)
		{
			_key = key;
			_image = image;
		}
		/// <summary>
		/// Starts with an empty key and no image.
		/// </summary>
		public ImageEntry()
			: this(string.Empty, null)
		{
		}

		// deserialization ctor
		protected ImageEntry(SerializationInfo info, StreamingContext context)
		{
			SerializationEntry se;
			// Get the set of serialized key/value pairs.
			SerializationInfoEnumerator enumer = info.GetEnumerator();
			// Values are matched by name, so unknown names are ignored and a missing name leaves
			// its field at the default.
			while (enumer.MoveNext())
			{
				se = enumer.Current;
				switch (se.Name)
				{
					case "Key":
						_key = (string)se.Value;
						break;
					case "Image":
						_image = (System.Drawing.Image)se.Value;
						break;
				}
			}
		}
		#endregion Constructor

		#region Methods

		#region public

		#region static
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static ArrayList NewEntries(bool multiSelect)
		{
			ArrayList al = new ArrayList();

			using (OpenFileDialog ofd = new OpenFileDialog())
			{
				ofd.Filter = ImageCollection.IMAGE_FILTER;
				// Prefills the file name box with the image patterns.
				ofd.FileName = "*.bmp;*.dib;*.ico;*.cur;*.gif;*.jpg;*.wmf;*.emf;*.png";
				ofd.Multiselect = multiSelect;
				// On cancel the list stays empty.
				if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					System.Drawing.Image image;
					string[] names = ofd.FileNames;
					foreach (string name in names)
					{
						// A file that fails to load is skipped without notice. The key is the bare
						// file name, so "C:\img\logo.png" gives "logo.png".
						try
						{
							image = System.Drawing.Image.FromFile(name);
							ImageEntry im = new ImageEntry();
							im.Key = System.IO.Path.GetFileName(name);
							im.Image = image;
							al.Add(im);
						}
						catch
						{
						}
					}
				}
			}
			return al;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static ImageEntry NewEntry()
		{
			// Single selection; null comes back on cancel or when the chosen file fails to load.
			ArrayList al = NewEntries(false);
			if (al.Count != 0)
				return (ImageEntry)al[0];
			return null;
		}
		#endregion static

		#region ICloneable
		object System.ICloneable.Clone()
		{
			// The copy is shallow: the new entry shares the same Image object.
			return new ImageEntry(_key, _image);
		}
		#endregion ICloneable

		#region ISerializable
		void System.Runtime.Serialization.ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// These names must match the cases in the deserialization constructor.
			info.AddValue("Key", _key);
			info.AddValue("Image", _image);
		}
		#endregion ISerializable
		#endregion public
		#endregion Methods

		#region Properties

		#region public
		public string Key
		{
			get { return _key; }
			set { _key = value; }
		}
		public System.Drawing.Image Image
		{
			get { return _image; }
			set { _image = value; }
		}
		#endregion public
		#endregion Properties

		#region Fields

		private System.Drawing.Image _image;
		private string _key;
		#endregion Fields
	}

	public class ImageEntryTypeConverter : TypeConverter
	{
		/// <summary>
		/// Returns whether this converter can convert the object to the specified type
		/// </summary>
		/// <param name="context">A formatter context. </param>
		/// <param name="destType">The Type to which you want to convert. </param>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			// An InstanceDescriptor lets designer serialization emit a constructor call for an
			// entry.
			if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destType);
		}

		/// <summary>
		/// Converts the object to the specified type (Destination type)
		/// </summary>
		/// <param name="context">A formatter context. </param>
		/// <param name="culture">The CultureInfo to use as the current culture. </param>
		/// <param name="value">The Object to convert. </param>
		/// <param name="destType">The Type to which you want to convert. </param>
		public override object ConvertTo(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if (destType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				System.Reflection.ConstructorInfo ci = typeof(ImageEntry).GetConstructor(
					new Type[] { typeof(string), typeof(System.Drawing.Image) });
				// The descriptor uses the entry's current Key and Image, so generated code reads
				// new ImageEntry(key, image).
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, new object[] { ((ImageEntry)value).Key, ((ImageEntry)value).Image });
			}
			return base.ConvertTo(context, culture, value, destType);
		}
	}

}
