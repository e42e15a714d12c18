/*
 * Holds a piece of published content with dates, flags, category, text and image. ResumoNoticia
 * builds a summary by stripping tags from Texto through Servicos.Conteudo.RemoveFormatacao.
 * Validar adds a category rule for news items. Link builds an absolute URL from the content type.
 */
using Dominio.ObjetosValor;
using Dominio.Servicos;
using System;

namespace Dominio.Entidades
{
    public class Conteudo : IEntidade
    {
        public Conteudo()
        {
            // These empty defaults keep ResumoNoticia from passing null to RemoveFormatacao, which
            // would throw on a null string.
            this.Texto = String.Empty;
            this.Resumo = String.Empty;
            this.Imagem = String.Empty;
        }

        public virtual TipoConteudo TipoConteudo { get; set; }

        public virtual String Titulo { get; set; }

        public virtual DateTime? DataNoticia { get; set; }

        public virtual DateTime? DataPublicacao { get; set; }

        public virtual DateTime? DataExpiracao { get; set; }

        public virtual DateTime? DataCriacao { get; set; }

        public virtual DateTime? DataUltimaAlteracao { get; set; }

        public virtual Boolean Publicado { get; set; }

        public virtual Boolean DestaqueSecao { get; set; }

        public virtual Boolean ExibirNaPaginaInicial { get; set; }

        public virtual Categoria Categoria { get; set; }

        public virtual String Texto { get; set; }

        public virtual String TAG { get; set; }

        public virtual String Imagem { get; set; }

        public virtual String ImagemDestaque { get; set; }

        public virtual String Resumo { get; set; }

        public virtual Int64 ID { get; set; }

        public virtual Situacao Situacao { get; set; }

        public virtual String Fonte { get; set; }


        public virtual String ResumoNoticia
        {
            get
            {
                // A non-empty Resumo always wins over the summary derived from Texto.
                if (!String.IsNullOrEmpty(Resumo))
                    return Resumo;

                String result = Dominio.Servicos.Conteudo.RemoveFormatacao(this.Texto);
                
                // Cut to 250 characters, which can split a word or an entity such as "&amp;".
                if (result.Length > 250)
                    result = result.Substring(0, 250);

                return result;
            }
        }

        public virtual string Validar()
        {
            string result = Validacao<Conteudo>.Validar(this);
            // The message is appended to whatever Validacao returned, so errors are joined with no
            // separator.
            if (this.TipoConteudo == TipoConteudo.Noticia && Categoria == null)
            {
                result += "Selecione uma categoria!";
            }

            return result;
        }
        
        public virtual string Link
        {
            get
            {
                // The enum member's name becomes the page name, so Noticia with ID 12 gives
                // ".../Noticia.Aspx?Id=12".
                return string.Format("http://www.portal-eventos.example/{0}.Aspx?Id={1}", this.TipoConteudo, this.ID);
            }
        }

    }
}
