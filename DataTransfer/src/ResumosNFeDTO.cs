/*
 * Holds a list of `ResumoNFeDTO` summaries and a long `MaxNSU` value, and raises `PropertyChanged`
 * when either property is assigned a different value.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace DataTransfer.DTO
{
	public class ResumosNFeDTO : INotifyPropertyChanged
	{
	    private long _MaxNSU;
	    public long MaxNSU
	    {
	        get
	        {
	            return this._MaxNSU;
	        }
	        set
	        {
	            if (this._MaxNSU != value)
	            {
	                this._MaxNSU = value;
	                this.OnPropertyChanged(PropertyChangedEventArgsCache.MaxNSU);
	            }
	        }
	    }

	    private List<ResumoNFeDTO> _Resumos;
	    public List<ResumoNFeDTO> Resumos
	    {
	        get
	        {
	            return this._Resumos;
	        }
	        set
	        {
	            // Compares references, so notification fires only when a different list instance
	            // is assigned, not when the current list's contents change.
	            if (this._Resumos != value)
	            {
	                this._Resumos = value;
	                this.OnPropertyChanged(PropertyChangedEventArgsCache.Resumos);
	            }
	        }
	    }

	    public event PropertyChangedEventHandler PropertyChanged;

	    protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
	    {
	        // Copying the handler to a local first means a subscriber removed between the null
	        // check and the call cannot cause a null invocation.
	        PropertyChangedEventHandler handler = this.PropertyChanged;
	        if (handler != null)
	        {
	            handler(this, eventArgs);
	        }
	    }
	}
}
