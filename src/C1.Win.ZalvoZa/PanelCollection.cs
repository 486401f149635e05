/*
 * Keeps the ordered list of splitter panels for one ZalvoZa owner and keeps the owner in step with
 * it. Every insert, replace, remove or clear binds or unbinds the panel through SetOwner, then
 * asks the owner to lay itself out again. Layout requests are held back while an update counter is
 * above zero or the owner is initializing, so BeginUpdate and EndUpdate calls must be paired, and
 * the last EndUpdate runs one layout. At design time, new panels are also added to the owner's
 * component container under a unique name. Two type descriptor classes swap a designer attribute
 * for ControlDesigner when the designer type it names cannot be resolved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.ZalvoZa
{
    /// <summary>
    /// Provides a collection of C1SplitterPanel objects within the ZalvoZa.
    /// </summary>
    [ListBindable(false)]
	[Editor("C1.Win.ZalvoZa.Design.PanelCollectionEditor, C1.Win.ZalvoZa.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
	public class PanelCollection : Collection<C1SplitterPanel>
	{
        /// <summary>
        /// Owning split container; layout, initialization checks and control removal all go through
        /// it without a null check.
        /// </summary>
        ZalvoZa _sc;
		/// <summary>
		/// Nesting depth of BeginUpdate calls; zero means layout requests run at once.
		/// </summary>
		int _updating;

		internal PanelCollection(ZalvoZa sc)
		{
			_sc = sc;
		}

		// mode
		//
		internal bool UpdateMode
		{
			get
			{
				return _updating > 0;
			}
		}
		/// <summary>
		/// Calls nest: each one raises the depth, and layout stays suspended until the matching
		/// EndUpdate brings it back to zero.
		/// </summary>
		public void BeginUpdate()
		{
			_updating++;
		}
		public void EndUpdate()
		{
			// Only the outermost call lays out. After two BeginUpdate calls, the first EndUpdate
			// drops the depth from 2 to 1 with no layout, and the second drops it from 1 to 0 and
			// calls RealignPanels. An EndUpdate with no pending BeginUpdate does nothing.
			if (_updating > 1)
			{
				_updating--;
			}
			else if (_updating == 1)
			{
				_updating = 0;
				RealignPanels();
			}
		}


        // owner
        //
        internal ZalvoZa SplitContainer
        {
            get
            {
                return _sc;
            }
        }

        // operations
        //
        /// <summary>
        /// Removes all items from the collection and optionally dispose them.
        /// </summary>
        /// <param name="dispose">true to dispose panels; otherwise false</param>
        public void Clear(bool dispose)
        {
            if (dispose)
            {
                // The panels are copied out before Clear empties the list, so each one can still
                // be disposed afterwards.
                int panelCount = Count;
                if (panelCount > 0)
                {
                    C1SplitterPanel[] panels = new C1SplitterPanel[panelCount];
                    Items.CopyTo(panels, 0);
                    Clear();
                    for (int i = 0; i < panelCount; i++)
                    {
                        panels[i].Dispose();
                    }
                }
            }
            else
            {
                Clear();
            }
        }

		// implementation
        //
		protected override void InsertItem(int index, C1SplitterPanel panel)
		{
            if (panel == null)
            {
                throw new ArgumentNullException("panel");
            }
			// The panel goes into the list first, then is bound to the owner and sited, and one
			// layout pass runs for the change unless updates are suspended.
			base.InsertItem(index, panel);
			panel.SetOwner(_sc);
			SitePanel(panel);
			RealignPanels();
		}
		protected override void SetItem(int index, C1SplitterPanel panel)
		{
            if (panel == null)
            {
                throw new ArgumentNullException("panel");
            }
            // The panel being replaced is unbound and taken off the owner's controls before the
            // new one takes its slot.
            C1SplitterPanel oldPanel = Items[index];
            oldPanel.SetOwner(null);
            _sc.Controls.Remove(oldPanel);
			base.SetItem(index, panel);
			panel.SetOwner(_sc);
			SitePanel(panel);
			RealignPanels();
		}
		protected override void RemoveItem(int index)
		{
			C1SplitterPanel panel = Items[index];
			base.RemoveItem(index);
			panel.SetOwner(null);
            _sc.Controls.Remove(panel);
			RealignPanels();
		}
		protected override void ClearItems()
		{
            // The base call empties the inner list, so the panels are captured first in order to
            // unbind each of them; layout then runs once for the whole clear.
            int panelCount = Items.Count;
            C1SplitterPanel[] panels = new C1SplitterPanel[panelCount];
            Items.CopyTo(panels, 0);
            base.ClearItems();
            for (int i = 0; i < panelCount; i++)
            {
                panels[i].SetOwner(null);
            }
			RealignPanels();
		}

        // sizing
        //
        internal void RealignPanels()
        {
            // Layout is deferred while any BeginUpdate is open or while the owner is initializing;
            // the final EndUpdate calls back here.
            if (_updating == 0 && !_sc.Initializing)
            {
                _sc.UpdateLayout();
            }
        }

		internal void SitePanel(C1SplitterPanel panel)
		{
			// Only when the owner is not initializing does an unsited panel get added to the
			// owner's container, named by ScUtil.CreateUniqueName from the panel's current Name.
			// Nothing happens when there is no container.
			if (!_sc.Initializing && panel.Site == null)
			{
                IContainer container = _sc.Container;
				if (container != null)
				{
					container.Add(panel, ScUtil.CreateUniqueName(container, panel.Name));
				}
			}
		}
	}

    /// <summary>
    /// This specialized type description provider swaps in fallback designers for sited components of this assembly.
    /// </summary>
    internal sealed class DynamicDesignerProvider : TypeDescriptionProvider
    {
        internal DynamicDesignerProvider(TypeDescriptionProvider parent)
            : base(parent)
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {

            // Only sited instances of types from the ZalvoZa assembly get the wrapping descriptor;
            // all others fall through to the parent provider.
            if (objectType.Assembly == typeof(ZalvoZa).Assembly)
            {
                IComponent component = instance as IComponent;
                if (component != null && component.Site != null)
                {
                    return new DesignerAttributeTypeDescriptor(base.GetTypeDescriptor(objectType, instance), component);
                }
            }
            return base.GetTypeDescriptor(objectType, instance);
        }
    }

    /// <summary>
    /// Specialized type descriptor to replace odd MS designers by the ControlDesigner
    /// of they are not available in the current installation.
    /// </summary>
    internal sealed class DesignerAttributeTypeDescriptor : CustomTypeDescriptor
    {
        /// <summary>
        /// Site of the component, used to look up an ITypeResolutionService; stays null when no
        /// component is given.
        /// </summary>
        private IServiceProvider _provider;

        internal DesignerAttributeTypeDescriptor(ICustomTypeDescriptor parent, IComponent component)
            : base(parent)
        {
            if (component != null)
            {
                _provider = component.Site;
            }
        }

        public override AttributeCollection GetAttributes()
        {
            AttributeCollection attributes = base.GetAttributes();

            List<Attribute> newAttributes = new List<Attribute>();

            foreach (Attribute attribute in attributes)
            {
                DesignerAttribute designerAttribute = attribute as DesignerAttribute;
                // Only designer attributes whose base type is IDesigner are checked. When a type
                // resolver exists and cannot resolve the designer type name, the attribute is
                // replaced by ControlDesigner. Without a site or resolver, it is kept.
                if (designerAttribute != null && designerAttribute.DesignerBaseTypeName.StartsWith("System.ComponentModel.Design.IDesigner"))
                {
                    ITypeResolutionService typeResolver = null;
                    if (_provider != null)
                    {
                        typeResolver = (ITypeResolutionService)_provider.GetService(typeof(ITypeResolutionService));
                    }
                    if (typeResolver != null && typeResolver.GetType(designerAttribute.DesignerTypeName) == null)
                    {
                        DesignerAttribute newDesignerAttribute = new DesignerAttribute("System.Windows.Forms.Design.ControlDesigner, System.Design");
                        newAttributes.Add(newDesignerAttribute);
                        continue;
                    }
                }
                newAttributes.Add(attribute);
            }
            // Every other attribute is copied through unchanged, in its original order.
            return new AttributeCollection(newAttributes.ToArray());
        }
    }
}
