/*
 * Wraps a Session in a Java object so it can be held in an AndroidX MutableLiveData inside a
 * ViewModel, and unwraps it when read.
 */
using Android.Telephony.Euicc;
using AndroidX.Lifecycle;
using BrivaTia.Model.Models;
using Java.Interop;
using System;

namespace AndroidRSC.Model
{
    public class DataCacheC : Java.Lang.Object
    {
        public Session mSession { get; set; }

        public DataCacheC(Session session_in)
        {
            mSession = session_in;
        }

    }

    public class DataCacheViewModel : ViewModel
    {
        /// <summary>
        /// The non-generic LiveData holds Java.Lang.Object values, which is why the Session goes in
        /// a DataCacheC wrapper.
        /// </summary>
        private MutableLiveData saveLiveData = new MutableLiveData();

        public LiveData GetSaveLiveData()
        {
            return this.saveLiveData;
        }

        public void SetLiveDataValue(DataCacheC dataCache)
        {
            // LiveData.SetValue must run on the main thread; it notifies active observers.
            saveLiveData.SetValue(dataCache);
        }

        public DataCacheC GetLiveDataValue()
        {
            // Returns null until a value has been set.
            return (DataCacheC)saveLiveData.Value;
        }

    }
}
