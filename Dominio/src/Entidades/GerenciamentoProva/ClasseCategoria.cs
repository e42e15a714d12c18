/*
 * Holds a reusable set of eligibility limits with the same fields as CategoriaProva: age bounds
 * for competitor and animal, sex, competitor type and the registration requirement. It has no
 * logic, and Validar always returns an empty string. SexoAnimal here is not nullable, unlike on
 * CategoriaProva.
 */
using System;
using Doctus.Utils.Text;
using Dominio.ObjetosValor;

namespace Dominio.Entidades.GerenciamentoProva
{
    public class ClasseCategoria : IEntidade
    {
        public virtual long       ID                       { get; set; }
        public virtual string     Descricao                { get; set; }  

        public virtual Int16      IdadeMinimaCompetidor    { get; set; }
        public virtual Int16      IdadeMaximaCompetidor    { get; set; }
        public virtual Int16      IdadeMinimaAnimal        { get; set; }
        public virtual Int16      IdadeMaximaAnimal        { get; set; }
        public virtual Sexo?      Sexo                     { get; set; }
        public virtual TipoCompetidor TipoCompetidor       { get; set; }
        public virtual SimNao         ExigeRegistroAnimal  { get; set; }
        public virtual SexoAnimal     SexoAnimal           { get; set; }
        public virtual Situacao       Situacao             { get; set; }

        public virtual string Validar()
        {
            var erros = string.Empty;

            return erros;

        }



    }
}
