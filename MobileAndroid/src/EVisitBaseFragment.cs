using System;
using System.Linq;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Mobile.Android.Manager;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.Util.Common.Logging;

namespace Mobile.Android
{
    /// <summary>
    /// Base of the request wizard's step fragments: the step's caption over the step's own views,
    /// and a continue button that reports the step complete to the activity.
    /// </summary>
    public abstract class EVisitBaseFragment : Fragment, IHierarchicalElement
    {
        public abstract int Number { get; }

        public bool Added { get; set; }

        /// <summary>
        /// The step's name, as analytics events of the step carry it.
        /// </summary>
        public string FragmentName
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// The visit being requested.
        /// </summary>
        protected Visit Visit
        {
            get { return ((EVisitActivity)Activity)._visit; }
        }

        /// <summary>
        /// The answer to a permission request; no step asks for one yet.
        /// </summary>
        public virtual void RequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.EVisitStep, container, false);
            view.FindViewById<TextView>(Resource.Id.stepCaption).Text = EVisitStepManager.Instance.Steps.First(s => s.Number == Number).Caption;
            OnCreateStepContent(inflater, view.FindViewById<ViewGroup>(Resource.Id.stepContent));
            view.FindViewById<Button>(Resource.Id.stepContinueButton).Click += OnContinueClicked;
            return view;
        }

        /// <summary>
        /// Adds the step's own views under its caption; a plain step has none.
        /// </summary>
        protected virtual void OnCreateStepContent(LayoutInflater inflater, ViewGroup content)
        {
        }

        protected virtual void OnContinueClicked(object sender, EventArgs e)
        {
            try
            {
                ((IFragmentFriendlyActivity)Activity).SetFragmentComplete(this);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, FragmentName + " continue failed");
            }
        }
    }
}
