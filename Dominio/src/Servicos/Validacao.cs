/*
 * Validar always returns an empty string for any object.
 */
using System.ComponentModel.DataAnnotations;

namespace Dominio.Servicos
{
    public class Validacao<T>
    {
        public static string Validar(T Obj)
        {
            return string.Empty;
        }
    }
}
