/*
 * Stand-in for Office's command bars (Microsoft.Office.Core): the bars of an explorer window,
 * their controls, and buttons that raise Click when executed. Controls are found by caption or
 * by id, as Office finds them.
 */
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoControlType
    {
        msoControlButton = 1
    }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBars
    {
        private readonly List<CommandBar> m_bars = new List<CommandBar>();

        public CommandBars(params string[] names)
        {
            foreach (string name in names)
                m_bars.Add(new CommandBar(name));
        }

        /// <summary>
        /// A bar by its name; null when there is none.
        /// </summary>
        public CommandBar this[object index]
        {
            get { return m_bars.Find(bar => bar.Name == (string)index); }
        }

        /// <summary>
        /// The first control with the given id on any bar, or null.
        /// </summary>
        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible)
        {
            foreach (CommandBar bar in m_bars)
                foreach (CommandBarControl control in bar.Controls.Items)
                    if (control.Id == (int)Id)
                        return control;
            return null;
        }
    }

    public class CommandBar
    {
        public readonly string Name;
        public readonly CommandBarControls Controls = new CommandBarControls();

        public CommandBar(string name)
        {
            Name = name;
        }
    }

    public class CommandBarControls
    {
        internal readonly List<CommandBarControl> Items = new List<CommandBarControl>();

        /// <summary>
        /// Adds a button at the end of the bar; a button added by an add-in has Office's id 1.
        /// </summary>
        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            CommandBarButton button = new CommandBarButton(this);
            Items.Add(button);
            return button;
        }

        /// <summary>
        /// A control by its caption; null when there is none.
        /// </summary>
        public CommandBarControl this[object index]
        {
            get { return Items.Find(control => control.Caption == (string)index); }
        }
    }

    public abstract class CommandBarControl
    {
        private readonly CommandBarControls m_parent;
        public string Caption = "";
        public int Id = 1;

        protected CommandBarControl(CommandBarControls parent)
        {
            m_parent = parent;
        }

        public void Delete(object Temporary)
        {
            m_parent.Items.Remove(this);
        }

        public abstract void Execute();
    }

    public class CommandBarButton : CommandBarControl
    {
        public event _CommandBarButtonEvents_ClickEventHandler Click;
        public stdole.IPictureDisp Picture;

        public CommandBarButton(CommandBarControls parent) : base(parent)
        {
        }

        public override void Execute()
        {
            bool cancelDefault = false;
            if (Click != null)
                Click(this, ref cancelDefault);
        }
    }
}
