using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.ZalvoZa.Tests
{
    // A form holding one container, shown under Xvfb, and the mouse as the window system sends it.
    internal sealed class Harness : IDisposable
    {
        internal readonly Form Form = new Form();
        internal readonly ZalvoZa Container = new ZalvoZa();

        internal Harness(int width = 600, int height = 400)
        {
            Form.StartPosition = FormStartPosition.Manual;
            Form.Location = new Point(0, 0);
            Form.ClientSize = new Size(width, height);
            Container.Bounds = new Rectangle(0, 0, width, height);
            Form.Controls.Add(Container);
        }

        internal C1SplitterPanel Add(string text = "", PanelDockStyle dock = PanelDockStyle.Left, int size = 100)
        {
            C1SplitterPanel panel = new C1SplitterPanel();
            panel.Text = text;
            panel.Dock = dock;
            panel.Width = size;
            panel.Height = size;
            Container.Panels.Add(panel);
            return panel;
        }

        internal Harness Show()
        {
            Form.Show();
            Pump();
            return this;
        }

        internal static void Pump()
        {
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
            }
        }

        // the container painted into a bitmap
        internal Bitmap Snapshot()
        {
            Bitmap bmp = new Bitmap(Container.Width, Container.Height);
            Container.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
            return bmp;
        }

        internal void Move(int x, int y, MouseButtons buttons = MouseButtons.None)
        {
            Send("OnMouseMove", buttons, 0, x, y);
        }
        internal void Down(int x, int y, int clicks = 1)
        {
            Send("OnMouseDown", MouseButtons.Left, clicks, x, y);
        }
        internal void Up(int x, int y)
        {
            Send("OnMouseUp", MouseButtons.Left, 1, x, y);
        }
        internal void Click(int x, int y)
        {
            Move(x, y);
            Down(x, y);
            Up(x, y);
        }
        internal void Drag(int x, int y, int toX, int toY)
        {
            Move(x, y);
            Down(x, y);
            Move((x + toX) / 2, (y + toY) / 2, MouseButtons.Left);
            Move(toX, toY, MouseButtons.Left);
            Up(toX, toY);
        }

        private void Send(string name, MouseButtons buttons, int clicks, int x, int y)
        {
            typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Container, new object[] { new MouseEventArgs(buttons, clicks, x, y, 0) });
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }
}
