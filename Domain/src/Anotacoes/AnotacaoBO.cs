/*
 * Keeps one annotation tied to an object (IdObjeto) through a link type (IdVinculo); each setter
 * raises Changed only when the new value differs from the stored one. Atualiza copies a DTO
 * through those setters, so notifications fire only for the fields that actually change. CriaEmail
 * loads an e-mail account through the inherited repositorio and builds SMTP parameters from the
 * account and this annotation. It then appends a sent-to line to Texto, so that line is stored in
 * the annotation but is not part of the e-mail body.
 */
using System;
using Domain.Administracao;
using Infra.Email;
using DataTransfer.DTO;
using Constants.VO;
using System.Linq;

namespace Domain.Anotacoes
{
  public class AnotacaoBO : BasicBO
	{

    private int? idMotivo;
    private int idVinculo;
    private int idObjeto;
    private DateTime dataDeCriacao;
    private int idUsuario;
    private string texto;
    private DateTime? dataDeAlteracao;

    public int? IdMotivo
    {
      get { return this.idMotivo; }
      set
      {
        if (int.Equals(this.idMotivo, value)) return;
        this.idMotivo = value;
        Changed(PropertyNames.IdMotivo);
      }
    }

    public int IdVinculo
    {
      get { return this.idVinculo; }
      set
      {
        if (this.idVinculo == value) return;
        this.idVinculo = value;
        // Vinculo is computed from IdVinculo, so listeners of the derived property are told as
        // well.
        Changed(PropertyNames.Vinculo);
        Changed(PropertyNames.IdVinculo);
      }
    }

    public int IdObjeto
    {
      get { return this.idObjeto; }
      set
      {
        if (this.idObjeto == value) return;
        this.idObjeto = value;
        Changed(PropertyNames.IdObjeto);
      }
    }

    public DateTime DataDeCriacao
    {
      get { return this.dataDeCriacao; }
      set
      {
        if (DateTime.Equals(this.dataDeCriacao, value)) return;
        this.dataDeCriacao = value;
        Changed(PropertyNames.DataDeCriacao);
      }
    }

    public int IdUsuario
    {
      get { return this.idUsuario; }
      set
      {
        if (this.idUsuario == value) return;
        this.idUsuario = value;
        Changed(PropertyNames.IdUsuario);
      }
    }

    public string Texto
    {
      get { return this.texto; }
      set
      {
        if (string.Equals(this.texto, value, System.StringComparison.Ordinal)) return;
        this.texto = value;
        Changed(PropertyNames.Texto);
      }
    }

    public DateTime? DataDeAlteracao
    {
      get { return this.dataDeAlteracao; }
      set
      {
        if (DateTime.Equals(this.dataDeAlteracao, value)) return;
        this.dataDeAlteracao = value;
        Changed(PropertyNames.DataDeAlteracao);
      }
    }

    public VinculoDeAnotacaoVO Vinculo
    {
      get
      {
        // The link value object is looked up again on every read; nothing is cached here.
        return VinculoDeAnotacaoVO.Vinculo(this.IdVinculo);
      }
    }

    public void Atualiza(AnotacaoDTO anotacaoDTO)
    {
      // Each assignment goes through the property setter, so equal values raise no Changed event.
      this.DataDeAlteracao = anotacaoDTO.DataDeAlteracao;
      this.DataDeCriacao = anotacaoDTO.DataDeCriacao;
      this.IdMotivo = anotacaoDTO.IdMotivo;
      this.IdObjeto = anotacaoDTO.IdObjeto;
      this.IdUsuario = anotacaoDTO.IdUsuario;
      this.IdVinculo = anotacaoDTO.IdVinculo;
      this.Texto = anotacaoDTO.Texto;
    }

    public ParametrosParaEMail CriaEmail(int idContaDeEmail, string destinatarios)
    {
      ContaDeEmailBO contaDeEmail = this.repositorio.ContasDeEmails.ConsultaConta(idContaDeEmail);
      // A missing account stops the method before any parameters are built or Texto is touched.
      if(contaDeEmail == null)
        throw new Exception("Conta de e-mail não encontrada!");
      // Gives the loaded account the same repository as this annotation.
      contaDeEmail.Repositorio = this.repositorio;
      // Recipients are split on ';', so "a@x;b@y" gives two entries. The subject is the link's
      // name and the object id joined by a space. The body is the current Texto, a blank line,
      // then the account's Descricao.
      ParametrosParaEMail parametrosParaEMail = new ParametrosParaEMail()
      {
        Host = contaDeEmail.ServidorSMTP,
        Porta = contaDeEmail.Porta,
        NomeDoUsuario = contaDeEmail.Usuario,
        Senha = contaDeEmail.Senha,
        Token = contaDeEmail.Token,
        IsSslHabilitado = contaDeEmail.IsSslHabilitado,
        Remetente = contaDeEmail.Usuario,
        Destinatarios = destinatarios.Split(';').ToList(),
        EmailsParaResposta = contaDeEmail.EmailParaResposta,
        Assunto = string.Format("{0} {1}", this.Vinculo.Nome, this.IdObjeto),
        Texto = this.Texto + "\r\n\r\n" + contaDeEmail.Descricao
      };
      // This runs after the parameters are built. The appended "Enviado a ... em dd/MM/yyyy HH:mm"
      // line therefore reaches only the stored Texto, through its setter, and not the e-mail.
      this.Texto += string.Format("\r\nEnviado a {0} em {1:dd/MM/yyyy HH:mm}", destinatarios, DateTime.Now);
      return parametrosParaEMail;
    }

  }
}
