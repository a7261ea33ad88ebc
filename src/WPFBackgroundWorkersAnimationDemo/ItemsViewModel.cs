/*
 * Loads the item list on a BackgroundWorker as soon as the view model is built, and exposes the
 * list and a busy flag to WPF bindings. The worker's DoWork handler sets StartAnimation true and
 * fetches the list. The completion handler then clears the flag and publishes the list as
 * ItemsData. Both setters raise PropertyChanged through Refresh. StopAnimationCommand only clears
 * the flag and does not stop the load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using WPFBackgroundWorkerAnimationDemo;

namespace WPFBackgroundWorkersAnimationDemo
{
    public class ItemsViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<ItemsModel> itemsData;

        public ObservableCollection<ItemsModel> ItemsData
        {
            get { return itemsData; }
            set
            {
                itemsData = value;
                Refresh("ItemsData");
            }
        }

        public ItemsViewModel()
        {
            // The catch covers only creating and starting the worker; an exception thrown inside
            // LoadItems is captured by BackgroundWorker and handed to the completion handler
            // instead of reaching here.
            try
            {
                BackgroundWorker bg = new BackgroundWorker();
                bg.DoWork += LoadItems;
                bg.RunWorkerCompleted += LoadItemsCompleted;
                bg.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void LoadItems(object sender, DoWorkEventArgs e)
        {
            StartAnimation = true;
            // Runs on a worker thread and blocks it for the business layer's delay; the list
            // reaches LoadItemsCompleted through e.Result.
            e.Result = new ItemsBL().LoadItems();
        }

        public void LoadItemsCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            StartAnimation = false;
            // e.Result is the List set in LoadItems; wrapping it in a new ObservableCollection and
            // assigning the property raises a single ItemsData change.
            ItemsData = new ObservableCollection<ItemsModel>((List<ItemsModel>)e.Result);
        }

        #region "Notify Bindings Changes"
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Refresh(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private bool startAnimation;

        public bool StartAnimation
        {
            set
            {
                startAnimation = value;
                Refresh("StartAnimation");
            }
            get
            {
                return startAnimation;
            }
        }

        private DelegateCommand<bool?> stopAnimationCommand;
        public ICommand StopAnimationCommand
        {
            get
            {
                if (stopAnimationCommand == null)
                {
                    stopAnimationCommand = new DelegateCommand<bool?>(StopAnimation, CanStopAnimation);
                }
                return stopAnimationCommand;
            }
        }

        public bool CanStopAnimation(bool? param)
        {
            return true;
        }

        public void StopAnimation(bool? param)
        {
            StartAnimation = false;
        }
    }
}
