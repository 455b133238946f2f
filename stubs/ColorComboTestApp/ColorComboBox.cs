// Stand-in for the ColorComboTestApp colour picker control: a combo box that lists colours with a swatch
// and raises ColorChanged when one is picked. Only the members that frm_main uses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ColorComboTestApp
{
    public delegate void ColorChangedHandler(object sender, ColorChangeArgs e);

    public class ColorChangeArgs : EventArgs
    {
        public Color color;

        public ColorChangeArgs(Color color)
        {
            this.color = color;
        }
    }

    public class ColorComboBox : ComboBox
    {
        private static readonly Color[] basic = { Color.Black, Color.White, Color.Red, Color.LimeGreen, Color.Blue, Color.Yellow, Color.Cyan, Color.Magenta, Color.Gray };
        private bool extended;

        public event ColorChangedHandler ColorChanged;

        public ColorComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            Fill();
        }

        /// <summary>
        /// False lists a few basic colours; true lists every named web colour.
        /// </summary>
        public bool Extended
        {
            get { return extended; }
            set
            {
                Color selected = SelectedColor;
                extended = value;
                Fill();
                SelectedColor = selected;
            }
        }

        public Color SelectedColor
        {
            get { return SelectedItem is Color ? (Color)SelectedItem : Color.Black; }
            set
            {
                int index = Items.IndexOf(value);
                if (index < 0)
                {
                    index = Items.Add(value);
                }
                SelectedIndex = index;
            }
        }

        private void Fill()
        {
            Items.Clear();
            if (!extended)
            {
                foreach (Color c in basic)
                {
                    Items.Add(c);
                }
                return;
            }
            foreach (KnownColor k in Enum.GetValues(typeof(KnownColor)))
            {
                Color c = Color.FromKnownColor(k);
                if (!c.IsSystemColor && c.A == 255)
                {
                    Items.Add(c);
                }
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (ColorChanged != null && SelectedItem is Color)
            {
                ColorChanged(this, new ColorChangeArgs((Color)SelectedItem));
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                Color c = (Color)Items[e.Index];
                using (SolidBrush swatch = new SolidBrush(c))
                {
                    e.Graphics.FillRectangle(swatch, e.Bounds.Left + 2, e.Bounds.Top + 2, 20, e.Bounds.Height - 4);
                }
                e.Graphics.DrawRectangle(Pens.Black, e.Bounds.Left + 2, e.Bounds.Top + 2, 20, e.Bounds.Height - 4);
                using (SolidBrush text = new SolidBrush(e.ForeColor))
                {
                    e.Graphics.DrawString(c.Name, e.Font, text, e.Bounds.Left + 26, e.Bounds.Top + 1);
                }
            }
            e.DrawFocusRectangle();
        }
    }
}
