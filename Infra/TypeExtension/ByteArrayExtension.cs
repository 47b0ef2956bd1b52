namespace Infra.TypeExtension
{
    public static class ByteArrayExtension
    {
        /// <summary>
        /// A row version read as a big-endian number, keeping its low 32 bits (the bytes that
        /// change on every write); null or empty gives 0.
        /// </summary>
        public static int ConvertToInt(this byte[] valor)
        {
            if (valor == null) return 0;
            int resultado = 0;
            foreach (byte b in valor)
                resultado = unchecked((resultado << 8) | b);
            return resultado;
        }
    }
}
