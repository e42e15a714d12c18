using System.ComponentModel.DataAnnotations;

namespace Dominio.ObjetosValor
{
    /// <summary>
    /// The values 0 and 1 are set explicitly, so they must not be renumbered.
    /// </summary>
    public enum Situacao
    {
        Inativo = 0,
        Ativo = 1
    }

    /// <summary>
    /// Starts at 1, so a default 0 matches no member.
    /// </summary>
    public enum TipoConteudo
    { 
        Noticia = 1,
        Conteudo = 2
    }



    /// <summary>
    /// Implicit values 0 and 1.
    /// </summary>
    public enum TipoPessoa
    {
        Física,
        Jurídica
    }

    /// <summary>
    /// Implicit values 0 and 1.
    /// </summary>
    public enum TipoItemMenu
    {
        Link,
        Separador
    }

    /// <summary>
    /// Lista de UFs para serem usados em qualquer entidade da aplicação.
    /// </summary>
    public enum UnidadeFederacao
    {
        /// <summary>
        /// Acre
        /// </summary>
        [Display(Name = "Acre")]
        AC = 12,
        /// <summary>
        /// Alagoas
        /// </summary>
        [Display(Name = "Alagoas")]
        AL = 27,
        /// <summary>
        /// Amazonas
        /// </summary>
        [Display(Name = "Amazonas")]
        AM = 13,
        /// <summary>
        /// Amapá
        /// </summary>
        [Display(Name = "Amapá")]
        AP = 16,
        /// <summary>
        /// Bahia
        /// </summary>
        [Display(Name = "Bahia")]
        BA = 29,
        /// <summary>
        /// Ceara
        /// </summary>
        [Display(Name = "Ceará")]
        CE = 23,
        /// <summary>
        /// Distrito Federal
        /// </summary>
        [Display(Name = "Distrito Federal")]
        DF = 53,
        /// <summary>
        /// Espírito Santo
        /// </summary>
        [Display(Name = "Espírito Santo")]
        ES = 32,
        /// <summary>
        /// Goais
        /// </summary>
        [Display(Name = "Goiás")]
        GO = 52,
        /// <summary>
        /// Maranhão
        /// </summary>
        [Display(Name = "Maranhão")]
        MA = 21,
        /// <summary>
        /// Minas Gerais
        /// </summary>
        [Display(Name = "Minas Gerais")]
        MG = 31,
        /// <summary>
        /// Mato Grosso do Sul
        /// </summary>
        [Display(Name = "Mato Grosso do Sul")]
        MS = 50,
        /// <summary>
        /// Mato Grosso
        /// </summary>
        [Display(Name = "Mato Grosso")]
        MT = 51,
        /// <summary>
        /// Pará
        /// </summary>
        [Display(Name = "Pará")]
        PA = 15,
        /// <summary>
        /// Paraíba
        /// </summary>
        [Display(Name = "Paraíba")]
        PB = 25,
        /// <summary>
        /// Pernambuco
        /// </summary>
        [Display(Name = "Pernambuco")]
        PE = 26,
        /// <summary>
        /// Piauí
        /// </summary>
        [Display(Name = "Piauí")]
        PI = 22,
        /// <summary>
        /// Paraná
        /// </summary>
        [Display(Name = "Paraná")]
        PR = 41,
        /// <summary>
        /// Rio de Janeiro
        /// </summary>
        [Display(Name = "Rio de Janeiro")]
        RJ = 33,
        /// <summary>
        /// Rio Grande do Norte
        /// </summary>
        [Display(Name = "Rio Grande do Norte")]
        RN = 24,
        /// <summary>
        /// Rondônia
        /// </summary>
        [Display(Name = "Rondônia")]
        RO = 11,
        /// <summary>
        /// Roraima
        /// </summary>
        [Display(Name = "Roraima")]
        RR = 14,
        /// <summary>
        /// Rio Grande do Sul
        /// </summary>
        [Display(Name = "Rio Grande do Sul")]
        RS = 43,
        /// <summary>
        /// Santa Catarina
        /// </summary>
        [Display(Name = "Santa Catarina")]
        SC = 42,
        /// <summary>
        /// Sergipe
        /// </summary>
        [Display(Name = "Sergipe")]
        SE = 28,
        /// <summary>
        /// São Paulo
        /// </summary>
        [Display(Name = "São Paulo")]
        SP = 35,
        /// <summary>
        /// Tocantins
        /// </summary>
        [Display(Name = "Tocantins")]
        TO = 17
    }

    /// <summary>
    /// Implicit values; inserting a member in the middle shifts the stored numbers of those after
    /// it.
    /// </summary>
    public enum TipoEvento
    {
        ProvaOficial,
        Rodeio
    }

    /// <summary>
    /// Não is 0, so an unset SimNao field reads as Não.
    /// </summary>
    public enum SimNao
    {
        Não,
        Sim
    }

    /// <summary>
    /// Tempo treats only Iniciada as a contest still running.
    /// </summary>
    public enum SituacaoProva
    {
        NãoCorreu,
        Iniciada,
        Finalizada
    }

    /// <summary>
    /// Starts at 0 and so does not match the run counts 1 to 3 kept in Inscricao.NumeroPassadas.
    /// </summary>
    public enum NumeroPassadas
    {
        UmaPassada,
        DuasPassadas,
        TrêsPassada
    }

    /// <summary>
    /// AguardandoPagamento is 0, the value of an entry that was never set.
    /// </summary>
    public enum SituacaoFinanceira
    {
        AguardandoPagamento,
        PagamentoAprovado,
        Cancelado
    }

    /// <summary>
    /// NãoDefinido is 0, the unset value.
    /// </summary>
    public enum TipoCompetidor
    {
        NãoDefinido,
        Profissional,
        Amador,
        Principiante
    }

    /// <summary>
    /// NãoDefinido is last, so the unset value 0 means MachoInteiro.
    /// </summary>
    public enum SexoAnimal
    {
        MachoInteiro,
        Fêmea,
        PuroCastrado,
        MestiçoCastrado,
        NãoDefinido
    }

    /// <summary>
    /// NãoDefinido is 0, the unset value.
    /// </summary>
    public enum Sexo
    {
        NãoDefinido,
        Masculino,
        Feminino
    }

    /// <summary>
    /// Débito is 0, so an unset movement counts as a debit and ValorFinanceiro makes it negative.
    /// </summary>
    public enum DebitoCredito
    {
        Débito,
        Crédito
    }
}
