/*
 * Wraps an existing scene object as one attribute row of a result panel, showing a title, a
 * current value and a new value. The properties are write-only and push straight into the labels
 * found in OnInitComponents, so they work only after that has run.
 */
using Assets.Scripts.Core.World.UI;

namespace Assets.Scripts.Game.Moudles.Hero
{
    class WakeSuccessItem : UIView
    {
        private UILabel titleLabel;
        private UILabel currentLabel;
        private UILabel targetLabel;

        public WakeSuccessItem(UnityEngine.GameObject obj)
            : base()
        {
            this.ViewRoot = obj;
        }
        protected override void OnInitComponents()
        {
            base.OnInitComponents();
            this.titleLabel = this.FindChildComponent<UILabel>("Label_Title", null);
            this.currentLabel = this.FindChildComponent<UILabel>("Label_CurrentValue", null);
            this.targetLabel = this.FindChildComponent<UILabel>("Label_AddValue", null);

        }

        public string Title
        {
            set
            {
                this.titleLabel.text = value;
            }
        }

        public object Current
        {
            set
            {
                // Any value is shown through ToString, so a null value throws a
                // NullReferenceException.
                this.currentLabel.text = value.ToString();
            }
        }
        public object Target
        {
            set
            {
                this.targetLabel.text = value.ToString();
            }
        }

        /// <summary>
        /// The current and target labels can be shown separately, which lets a caller reveal the
        /// new value after the old one.
        /// </summary>
        public bool CurrentActive
        {
            set
            {
                this.currentLabel.gameObject.SetActive(value);
            }
        }

        public bool TargetActive
        {
            set
            {
                this.targetLabel.gameObject.SetActive(value);
            }
        }
    }
}
