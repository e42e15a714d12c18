/*
 * Groups photos into a gallery and chooses its cover image, cover thumbnail, link and a short
 * preview list. FotoCapa and PrimeirasFotos look only at active photos, while ThumbCapa looks at
 * all of them. Fotos must not be null, because the LINQ calls throw on a null source.
 */
using Dominio.ObjetosValor;
using Dominio.Servicos;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dominio.Entidades
{
    public class GaleriaFotos : IEntidade
    {
        public virtual DateTime? Data { get; set; }

        public virtual String Legenda { get; set; }

        public virtual Int64 ID { get; set; }

        public virtual Situacao Situacao { get; set; }

        public virtual IEnumerable<Foto> Fotos { get; set; }

        public virtual String FotoCapa
        {
            get
            {
                string result = string.Empty;

                // An empty string is returned when there are no active photos.
                if (Fotos.Count(x => x.Situacao == Situacao.Ativo) > 0)
                {
                    // The last active photo marked CapaGaleria wins if several are marked.
                    foreach (Foto foto in Fotos.Where(x => x.Situacao == Situacao.Ativo))
                        if (foto.CapaGaleria)
                            result = foto.ArquivoFisico;

                    if (string.IsNullOrEmpty(result))
                        result = Fotos.Where(x => x.Situacao == Situacao.Ativo).First().ArquivoFisico;

                    if (string.IsNullOrEmpty(result))
                        throw new Exception("Galeria sem fotos!");
                }

                return result;
            }
        }

        public virtual String ThumbCapa
        {
            get
            {
                string result = string.Empty;
                if (Fotos.Count() > 0)
                {
                    // Inactive photos are included here, so the thumbnail can come from a
                    // different photo than FotoCapa.
                    foreach (Foto foto in Fotos)
                        if (foto.CapaGaleria)
                            result = foto.Thumbnail;

                    if (string.IsNullOrEmpty(result))
                        result = Fotos.First().Thumbnail;

                    if (string.IsNullOrEmpty(result))
                        throw new Exception("Galeria sem fotos!");
                }

                return result;
            }
        }

        public virtual String Link
        {
            get
            {
                return String.Format("/GaleriaFotos.aspx?id={0}", this.ID);
            }
        }

        public virtual IEnumerable<Foto> PrimeirasFotos
        {
            get
            {
                // The query is deferred, and it reads FotoCapa again for each photo. Any active
                // photo with the cover's file name is skipped, and at most 5 are returned.
                return (from f in Fotos where f.Situacao == Situacao.Ativo where f.ArquivoFisico != this.FotoCapa select f).Take(5);
            }
        }

        public virtual string Validar()
        {
            return Validacao<GaleriaFotos>.Validar(this);
        }
    }
}
