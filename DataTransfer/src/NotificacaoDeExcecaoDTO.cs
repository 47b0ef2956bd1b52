/*
 * Holds three string values, each behind a setter that stores a new value and calls the inherited
 * NotifyOfPropertyChange with that property's PropertyNames entry, but only when the value
 * actually changes.
 */
using System;
using System.Diagnostics;

namespace DataTransfer.DTO {
	public class NotificacaoDeExcecaoDTO : DTOBase {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _destinatarios;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _assunto;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _texto;

		public string Destinatarios {
			get => _destinatarios;
			set {
				// The ordinal comparison is case-sensitive and treats two nulls as equal, so
				// assigning an identical value returns early with no notification.
				if (String.Equals(_destinatarios, value, StringComparison.Ordinal)) return;
				_destinatarios = value;
				NotifyOfPropertyChange(PropertyNames.Destinatarios);
			}
		}

		public string Assunto {
			get => _assunto;
			set {
				if (String.Equals(_assunto, value, StringComparison.Ordinal)) return;
				_assunto = value;
				NotifyOfPropertyChange(PropertyNames.Assunto);
			}
		}

		public string Texto {
			get => _texto;
			set {
				if (String.Equals(_texto, value, StringComparison.Ordinal)) return;
				_texto = value;
				NotifyOfPropertyChange(PropertyNames.Texto);
			}
		}
	}
}
