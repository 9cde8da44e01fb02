namespace MuPDF
{
    /// <summary>
    /// A transformation matrix [a b c d e f], as in PDF.
    /// </summary>
    public struct Matrix
    {
        private readonly float _a, _b, _c, _d, _e, _f;

        public Matrix(float a, float b, float c, float d, float e, float f)
        {
            _a = a;
            _b = b;
            _c = c;
            _d = d;
            _e = e;
            _f = f;
        }

        public static implicit operator fz_matrix(Matrix m)
        {
            return new fz_matrix { a = m._a, b = m._b, c = m._c, d = m._d, e = m._e, f = m._f };
        }
    }
}
