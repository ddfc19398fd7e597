/*
 * Stores a dense matrix of doubles and does element-wise arithmetic, products, transposes, LU
 * decomposition with partial pivoting, determinants and inverses on it. Linear systems are solved
 * by div(Matrix), which runs decomp on a copy of the coefficient matrix, substitutes forward and
 * back, checks the residual, and falls back to Gauss-Seidel or iterative refinement when the
 * residual is too large. inversa solves one unit column at a time through div, and the
 * least-squares fits (polyfit, exp_fit and the spline routines) build normal equations and invert
 * them with inversa. decomp writes index and sinal onto the matrix it is called on, so det and div
 * read them only after calling it. Two static fields count precision misses across all instances,
 * and inversa resets them. Shape mismatches return an empty 0x0 matrix instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WELTERIX.Common.Util
{
    /*
    Era um programa escrito em C, que aceitava toda a matriz incluindo a matriz independente e tentava
    calcular a solucao da equacao, mas aqui foi escrito para a classe Matrix
    cujos objetos tem a propria matriz para ser resolvida. Assim ao inves de entrar com toda a matriz,
    entra apenas no tamanho (nlin,ncol-1) e a matriz do lado direito.
    */

    public class Matrix
    {
        /// <summary>
        /// Stands in for an exact zero divisor or pivot, and is the lower bound a determinant or
        /// pivot product must exceed before a solve or inverse goes ahead.
        /// </summary>
        private const double ZERO = 1e-30;
        /// <summary>
        /// Tolerance on the largest absolute residual in div(Matrix), and on the largest relative
        /// change between iterations in residuo and gauss.
        /// </summary>
        private const double PRECISAO = 0.001;
        /// <summary>
        /// Iteration cap for residuo and gauss; when it is reached, the last iterate is returned
        /// without any signal.
        /// </summary>
        private const int ITMAX = 1000;
        /// <summary>
        /// Indexed as [row, column]; null whenever the matrix was built with a non-positive
        /// dimension.
        /// </summary>
        public double[,] mat;
        public int nlin, ncol;
        /// <summary>
        /// Row permutation from the last decomp on this instance: index[i] is the original row now
        /// at position i. It stays null until decomp runs, or until it is copied by the copy
        /// constructor.
        /// </summary>
        private int[] index;
        /// <summary>
        /// Starts at +1 in decomp and flips on every row swap, so it is the sign of the permutation
        /// that det multiplies in. It is 0 in a fresh matrix.
        /// </summary>
        private int sinal;
        /// <summary>
        /// Set by div(Matrix) from the row-dominance and Sassenfeld tests: true picks gauss, false
        /// picks residuo.
        /// </summary>
        public bool ok; //reflete emulador LU.
        /// <summary>
        /// Marks ok as computed; iquals and successful get calls set it back to false.
        /// </summary>
        public bool testado; //reflete emulador LU.
        /// <summary>
        /// Static, so shared by every instance. Set only just before the precision exception is
        /// thrown. While it is true, div(Matrix) accepts its direct solution whatever the residual,
        /// until inversa clears it.
        /// </summary>
        private static bool PRECISAOloop;
        /// <summary>
        /// Static count of div(Matrix) calls whose residual missed PRECISAO. It goes down by one on
        /// each accepted solution, and going past 550 throws.
        /// </summary>
        private static ulong maxPRECISAOCount;

        /// <summary>
        /// Empty 0x0 matrix with no storage.
        /// </summary>
        public Matrix()
        {
            this.index = null;
            this.mat = null;
            this.nlin = 0;
            this.ncol = 0;
            this.sinal = 0;
        }

        /// <summary>
        /// Any non-positive dimension gives an empty 0x0 matrix with null mat. Otherwise all
        /// entries start at 0.0, which mult(Matrix) relies on when it accumulates sums.
        /// </summary>
        public Matrix(int nlinhas, int ncolunas)
        {
            this.index = null;
            this.mat = null;
            this.sinal = 0;
            if (nlinhas > 0 && ncolunas > 0)
            {
                this.nlin = nlinhas; this.ncol = ncolunas;
            }
            else
            {
                this.nlin = 0; this.ncol = 0; return;
            }
            this.mat = new double[this.nlin, this.ncol];
            for (int i = 0; i < this.nlin; i++)
            {
                for (int j = 0; j < this.ncol; j++)
                {
                    this.mat[i, j] = 0.0;
                }
            }
            this.testado = false;
        }

        //Copia de matriz.
        public Matrix(Matrix matriz2)
        {
            // Deep copy of values and of any permutation. ok and testado are not copied, so a copy
            // starts with testado false. The arithmetic methods copy their arguments first, so the
            // caller's matrix is never written to.
            this.index = null;
            this.mat = null;
            this.sinal = 0;
            if (matriz2.nlin > 0 && matriz2.ncol > 0) { this.nlin = matriz2.nlin; this.ncol = matriz2.ncol; }
            else { this.nlin = 0; this.ncol = 0; return; }
            this.mat = new double[this.nlin, this.ncol];
            // index is copied only when the source has one, so a decomposed matrix keeps its row
            // permutation through the copy.
            if (matriz2.index != null) { this.index = new int[this.nlin]; }
            for (int i = 0; i < this.nlin; i++)
            {
                if (this.index != null) { this.index[i] = matriz2.index[i]; }
                for (int j = 0; j < this.ncol; j++) { this.mat[i, j] = matriz2.mat[i, j]; }
            }
        }

        /**
         * Soma de matrizes
         * @param matriz_ A matriz a ser somada ao objeto
         * @return Um objeto do tipo matriz com o resultado da soma
         */
        public Matrix plus(Matrix matriz_)
        {
            // Mismatched shapes, or either matrix without storage, give an empty 0x0 result rather
            // than an exception, so callers have to check nlin and ncol.
            Matrix matriz2 = new Matrix(matriz_);
            if ((this.nlin != matriz2.nlin) || (this.ncol != matriz2.ncol)
                || (this.mat == null) || (matriz2.mat == null)) { return (new Matrix(0, 0)); }
            Matrix m = new Matrix(this.nlin, this.ncol);
            for (int i = 0; i < this.nlin; i++)
            {
                for (int j = 0; j < this.ncol; j++)
                {
                    m.mat[i, j] = this.mat[i, j] + matriz2.mat[i, j];
                }
            }
            return m;
        }

        /**
         * Subtração de matrizes
         * @param matriz_ A matriz a ser subtraída ao objeto
         * @return Um objeto do tipo matriz com o resultado da subtração
         */
        public Matrix sub(Matrix matriz_)
        {
            // Same rule as plus: entries are subtracted when both shapes match, and any mismatch
            // returns an empty 0x0 matrix.
            Matrix matriz2 = new Matrix(matriz_);
            if ((this.nlin == matriz2.nlin) && (this.ncol == matriz2.ncol)
                && (this.mat != null) && (matriz2.mat != null))
            {
                Matrix m = new Matrix(this.nlin, this.ncol);
                for (int i = 0; i < this.nlin; i++)
                {
                    for (int j = 0; j < this.ncol; j++)
                    {
                        m.mat[i, j] = this.mat[i, j] - matriz2.mat[i, j];
                    }
                }
                return m;
            }
            return new Matrix(0, 0);
        }

        /**
         * Multiplicação de matrizes
         * @param matriz_ A matriz a ser multiplicada pelo objeto
         * @return Um objeto do tipo matriz com o resultado da multiplicação
         */
        public Matrix mult(Matrix matriz_)
        {
            // Needs this.ncol == matriz2.nlin, and the result is this.nlin x matriz2.ncol. For
            // example, 3x2 times 2x4 gives 3x4, each entry a sum of 2 products. The += relies on
            // the new matrix starting at zero.
            Matrix matriz2 = new Matrix(matriz_);
            if ((this.ncol == matriz2.nlin) && (this.mat != null) && (matriz2.mat != null))
            {
                Matrix m = new Matrix(this.nlin, matriz2.ncol);
                for (int i = 0; i < this.nlin; i++)
                {
                    for (int j = 0; j < matriz2.ncol; j++)
                    {
                        for (int k = 0; k < matriz2.nlin; k++) { m.mat[i, j] += this.mat[i, k] * matriz2.mat[k, j]; }
                    }
                }
                return m;
            }
            return new Matrix(0, 0);
        }

        /**
         * Multiplicação de uma matriz por um escalar
         * @param k O valor escalar a ser multiplicado pelo objeto
         * @return Um objeto do tipo matriz com o resultado da multiplicação
         */
        public Matrix mult(double k_)
        {
            // No shape check: an empty matrix gives an empty result, because the loops never run.
            double k = k_;
            Matrix m = new Matrix(this.nlin, this.ncol);
            for (int i = 0; i < this.nlin; i++)
            {
                for (int j = 0; j < this.ncol; j++)
                {
                    m.mat[i, j] = this.mat[i, j] * k;
                }
            }
            return m;
        }

        /**
         * Multiplicação de uma matriz por um escalar
         * @param k O valor escalar a ser multiplicado pelo objeto
         * @return Um objeto do tipo matriz com o resultado da multiplicação
         */
        public Matrix mult(float k_)
        {
            // The float factor is widened to double in each product, so the result entries stay
            // double.
            float k = k_;
            Matrix m = new Matrix(this.nlin, this.ncol);
            for (int i = 0; i < this.nlin; i++)
            {
                for (int j = 0; j < this.ncol; j++)
                {
                    m.mat[i, j] = this.mat[i, j] * k;
                }
            }
            return m;
        }

        /**
         * Divisão de uma matriz por um escalar
         * @param k O valor escalar divisor do objeto
         * @return Um objeto do tipo matriz com o resultado da divisão
         */
        public Matrix div(double k_)
        {
            double k = k_;
            Matrix m = new Matrix(this.nlin, this.ncol);
            // A zero divisor becomes ZERO, so entries come out scaled by 1e30 instead of infinite
            // or NaN; for example 2 / 1e-30 = 2e30, while 0 stays 0.
            if (Math.Abs(k) == 0) { k = ZERO; }
            for (int i = 0; i < this.nlin; i++)
            {
                for (int j = 0; j < this.ncol; j++)
                {
                    m.mat[i, j] = this.mat[i, j] / k;
                }
            }
            return m;
        }

        /**
         * Divisão de uma matriz por um escalar
         * @param k O valor escalar divisor do objeto
         * @return Um objeto do tipo matriz com o resultado da divisão
         */
        public Matrix div(float k_)
        {
            // Convert.ToSingle leaves the float value as it is, and it is then held in a double,
            // so this behaves like div(double).
            double k = Convert.ToSingle(k_);
            Matrix m = new Matrix(this.nlin, this.ncol);
            if (Math.Abs(k) == 0) { k = ZERO; }
            for (int i = 0; i < this.nlin; i++)
            {
                for (int j = 0; j < this.ncol; j++)
                {
                    m.mat[i, j] = this.mat[i, j] / k;
                }
            }
            return m;
        }

        /// <summary>
        /// In-place copy of values that only happens when both shapes match and both have storage;
        /// otherwise nothing changes. index and sinal are left alone.
        /// </summary>
        public void iquals(Matrix matriz_)
        {
            Matrix m2 = new Matrix(matriz_);
            if ((this.nlin == m2.nlin) && (this.ncol == m2.ncol)
                && (this.mat != null) && (m2.mat != null))
            {
                for (int i = 0; i < this.nlin; i++) { for (int j = 0; j < this.ncol; j++) { this.mat[i, j] = m2.mat[i, j]; } }
                this.testado = false; //reflete emulador LU.
            }
        }

        /// <summary>
        /// Fills every entry with num; an empty matrix is left untouched.
        /// </summary>
        public void iquals(double num)
        {
            if ((this.nlin != 0) && (this.ncol != 0) && (this.mat != null))
            {
                for (int i = 0; i < this.nlin; i++) { for (int j = 0; j < this.ncol; j++) { this.mat[i, j] = num; } }
                this.testado = false; //reflete emulador LU.
            }
        }

        /// <summary>
        /// Reads one entry with a bounds check. An out-of-range index returns mat[0,0], or 0.0 for
        /// an empty matrix, instead of throwing. A valid read also clears testado.
        /// </summary>
        public double get(int i, int j)
        {
            if ((i < this.nlin) && (i >= 0) && (j < this.ncol) && (j >= 0)
                && (this.mat != null)) { this.testado = false; return this.mat[i, j]; }
            if ((this.nlin > 0) && (this.ncol > 0)) { return this.mat[0, 0]; }
            return 0.0;
        }

        /**
         * Decomposição de matrizes LU
         * @return Um objeto do tipo matriz com a decomposição LU, uma matriz emulada
         */
        public Matrix decomp()
        {
            // Crout-style LU with partial pivoting, working column by column on a copy. The result
            // packs L below the diagonal (its unit diagonal is implied) and U on and above it, for
            // the rows in the order recorded in this.index. Example [[1,2],[3,4]]: row 1 is chosen
            // as the pivot and swapped up, giving [[3,4],[1/3,2/3]], index [1,0] and sinal -1.
            int k, j, l, i, max;
            double tmp, maior;
            Matrix LU = new Matrix(this.nlin, this.ncol);
            // index and sinal are written to this, not to LU, so det and div read them from the
            // matrix decomp was called on.
            this.index = new int[this.nlin];
            // All the work happens on LU, so this.mat keeps its original values.
            LU.iquals(this);
            k = 0;
            while (k < this.nlin) { this.index[k] = k; k++; }
            this.sinal = 1;
            for (j = 0; j < this.ncol; j++)
            {
                // Entries above the diagonal in column j are finished U values: the original entry
                // minus the dot product of L row k with U column j over the first k terms.
                for (k = 0; k < j; k++)
                {
                    tmp = LU.mat[k, j];
                    for (i = 0; i < k; i++) { tmp -= LU.mat[k, i] * LU.mat[i, j]; }
                    LU.mat[k, j] = tmp;
                }
                maior = 0.0;
                max = this.index[j];
                l = j;
                // Rows from the diagonal down get the same reduction, and the one with the largest
                // magnitude becomes the pivot. With all candidates at zero, no swap happens.
                for (k = j; k < this.nlin; k++)
                {
                    tmp = LU.mat[k, j];
                    for (i = 0; i < j; i++) { tmp -= LU.mat[k, i] * LU.mat[i, j]; }
                    LU.mat[k, j] = tmp;
                    if (Math.Abs(tmp) > maior) { maior = Math.Abs(tmp); max = index[k]; l = k; }
                }
                // Whole rows are swapped, including L entries already computed in earlier columns,
                // so the packed factors stay consistent with the permutation.
                if (j != l)
                {
                    i = 0;
                    while (i < this.ncol) { tmp = LU.mat[l, i]; LU.mat[l, i] = LU.mat[j, i]; LU.mat[j, i] = tmp; i++; }
                    this.sinal = -this.sinal;
                }
                // Swaps the permutation entries for positions j and l so that index follows the
                // row swap.
                i = this.index[j];
                this.index[j] = max;
                this.index[l] = i;
                // A zero pivot becomes ZERO, so the division below and later back substitution
                // stay finite. A singular column then shows up as a tiny diagonal entry.
                if (Math.Abs(LU.mat[j, j]) == 0) { LU.mat[j, j] = ZERO; }
                if (j != this.ncol - 1)
                {
                    // Dividing the entries under the pivot turns them into L multipliers, for
                    // example 1/3 in the 2x2 example above.
                    for (k = j + 1; k < this.nlin; k++) { LU.mat[k, j] /= LU.mat[j, j]; }
                }
            }
            return LU;
        }

        /**
         * Computa a matriz triangular inferior
         * @return A matriz L
         */
        public Matrix getL()
        {
            // Only for square matrices: it decomposes this (so this.index and this.sinal are
            // updated), then sets the diagonal to 1 and zeroes everything above it, leaving L of
            // the row-permuted matrix.
            if ((this.nlin == this.ncol) && (this.mat != null))
            {
                int j, k;
                Matrix L = this.decomp();
                for (k = 0; k < this.ncol; k++)
                {
                    for (j = 0; j <= k; j++) { if (j == k) { L.mat[j, j] = 1; } else { L.mat[j, k] = 0; } }
                }
                return L;
            }
            return new Matrix(0, 0);
        }

        /**
         * Computa a matriz triangular superior
         * @return A matriz U
         */
        public Matrix getU()
        {
            // Only for square matrices: it decomposes this (updating this.sinal, which det depends
            // on), then zeroes the entries below the diagonal, leaving U.
            if ((this.nlin == this.ncol) && (this.mat != null))
            {
                int j, k;
                Matrix U = this.decomp();
                for (k = 0; k < this.ncol; k++)
                {
                    for (j = k + 1; j < this.nlin; j++) { U.mat[j, k] = 0; }
                }
                return U;
            }
            return new Matrix(0, 0);
        }

        /// <summary>
        /// Strict row diagonal dominance test on the argument only: it returns false at the first
        /// row whose off-diagonal magnitudes add up to at least its diagonal. For example, row
        /// [4,1,2] passes, since 3 &lt; 4.
        /// </summary>
        public bool linhas(Matrix matriz_)
        {
            Matrix matriz = new Matrix(matriz_);
            int i, j;
            int n = matriz.nlin;
            bool b = true;
            for (i = 0; i < n; i++)
            {
                double soma = 0;
                for (j = 0; j < n; j++) { if (j != i) { soma += Math.Abs(matriz.mat[i, j]); } }
                if (soma >= Math.Abs(matriz.mat[i, i])) { return !b; }
            }
            return b;
        }

        /// <summary>
        /// Sassenfeld test on the argument: beta for row l is the sum of |a[l,c]|*beta[c] for
        /// earlier columns plus |a[l,c]| for later columns, divided by |a[l,l]|. All betas must be
        /// below 1. They are stored shifted by one in beta. For [[4,1],[1,3]], beta is 0.25 and
        /// then 0.25/3, so it returns true.
        /// </summary>
        public bool sassenfeld(Matrix matriz_)
        {
            Matrix matriz = new Matrix(matriz_);
            int l, c;
            int n = matriz.nlin;
            bool b = true;
            double soma = 0;
            Matrix beta = new Matrix(n + 1, 1);
            // The first row's beta is checked after each partial sum. Because the sum only grows,
            // this rejects exactly the cases the full sum would.
            for (c = 1; c < n; c++)
            {
                soma += Math.Abs(matriz.mat[0, c]);
                beta.mat[1, 0] = soma / Math.Abs(matriz.mat[0, 0]);
                if (Math.Abs(beta.mat[1, 0]) >= 1) { return !b; }
            }
            for (l = 1; l < n; l++)
            {
                soma = 0;
                for (c = 0; c <= l - 1; c++) { soma += Math.Abs(matriz.mat[l, c]) * Math.Abs(beta.mat[c + 1, 0]); }
                for (c = l + 1; c < n; c++) { soma += Math.Abs(matriz.mat[l, c]); }
                beta.mat[l + 1, 0] = soma / Math.Abs(matriz.mat[l, l]);
                if (Math.Abs(beta.mat[l + 1, 0]) >= 1) { return !b; }
            }
            return b;
        }

        /**
         * Retorna o residuo de uma matriz
         * @param a A matriz a ser testada
         * @param b A matriz "Independente" da equação matricial a*Solucao=b
         * @param solucao Inicialmente deve ser initializada como a própria Independente, porém do mesmo tamanho
         * @return Um objeto do tipo matriz com o resíduo
         */
        public Matrix residuo(Matrix a, Matrix b, Matrix solucao)
        {
            // Iterative refinement: each pass forms r = b - a*x, solves a*d = r by LU through
            // div(Matrix), and sets x = x + d. It stops when varmax of the change is at most
            // PRECISAO, or after ITMAX passes. The nested div can fall back into residuo or gauss
            // again, and each miss counts toward the shared 550 limit.
            int n = a.nlin;
            int members;
            Matrix x = new Matrix(n, 1);
            Matrix r;
            Matrix x_ = new Matrix(n, 1);
            // The start value is taken only if solucao is n x 1; otherwise iquals skips it and
            // iteration starts from zeros.
            x_.iquals(solucao);
            for (members = 1; members <= ITMAX; members++)
            {
                r = a.mult(x_);
                r = b.sub(r);
                r = r.div(a);
                x = x_.plus(r);
                if (this.varmax(x, x_) <= PRECISAO)
                {
                    return x;
                }
                x_.iquals(x);
            }
            return x;
        }

        /// <summary>
        /// Returns the largest relative change over all entries. It uses |new - old| / |new| when
        /// new is nonzero, 0 when both are zero, and 1 when only new is zero. For example, new 2.0
        /// against old 1.9 gives 0.05.
        /// </summary>
        public double varmax(Matrix nova, Matrix velha)
        {
            int l, c;
            Matrix erro = new Matrix(nova.nlin, nova.ncol);
            for (l = 0; l < nova.nlin; l++)
            {
                for (c = 0; c < nova.ncol; c++)
                {
                    if (Math.Abs(nova.mat[l, c]) != 0) { erro.mat[l, c] = Math.Abs((nova.mat[l, c] - velha.mat[l, c]) / nova.mat[l, c]); }
                    if ((Math.Abs(nova.mat[l, c]) == 0) && (Math.Abs(velha.mat[l, c]) == 0)) { erro.mat[l, c] = 0; }
                    if ((Math.Abs(nova.mat[l, c]) == 0) && (Math.Abs(velha.mat[l, c]) != 0)) { erro.mat[l, c] = 1; }
                }
            }
            double maximo = 0.0;
            for (l = 0; l < nova.nlin; l++) { for (c = 0; c < nova.ncol; c++) { if (Math.Abs(erro.mat[l, c]) > maximo) { maximo = Math.Abs(erro.mat[l, c]); } } }
            return maximo;
        }

        /// <summary>
        /// Gauss-Seidel: each unknown j uses already updated values for i &lt; j and values from
        /// the last pass for i &gt; j. It stops when varmax drops strictly below PRECISAO, or after
        /// ITMAX passes. For a=[[4,1],[1,3]], b=[1,2] and start 0, the first pass gives 0.25, then
        /// (2 - 0.25)/3 = 0.5833.
        /// </summary>
        public Matrix gauss(Matrix a, Matrix b, Matrix solucao)
        {
            int i, j;
            int n = a.nlin;
            double sigma;
            Matrix solucao_nova = new Matrix(n, 1);
            Matrix solucao_velha = new Matrix(n, 1);
            solucao_nova.iquals(solucao);
            solucao_velha.iquals(solucao_nova);
            int members;
            for (members = 1; members <= ITMAX; members++)
            {
                for (j = 0; j < n; j++)
                {
                    sigma = 0;
                    for (i = j + 1; i < n; i++) { if (j != i) { sigma += a.mat[j, i] * solucao_velha.mat[i, 0]; } }
                    for (i = 0; i < j; i++) { sigma += a.mat[j, i] * solucao_nova.mat[i, 0]; }
                    solucao_nova.mat[j, 0] = (b.mat[j, 0] - sigma) / a.mat[j, j];
                }
                if (varmax(solucao_nova, solucao_velha) < PRECISAO) { return solucao_nova; }
                solucao_velha.iquals(solucao_nova);
            }
            return solucao_nova;
        }

        /**
         * Divisão de matrizes
         * @param a_ A matriz divisor do numerador contido no objeto criado
         * @return Um objeto do tipo matriz com o resultado da divisão
         */
        public Matrix div(Matrix a_)
        {
            // Solves a*x = this, where this is the n x 1 right-hand side and a is n x n; any other
            // shape returns an empty matrix. Example with a=[[1,2],[3,4]], b=[5,11]: the permuted
            // b is [11,5], forward substitution gives [11, 4/3], and back substitution gives x1 =
            // 2 and x0 = (11 - 8)/3 = 1.
            Matrix a = new Matrix(a_);
            if ((this.nlin == a.nlin) && (this.ncol == 1))
            {
                if ((a.nlin == a.ncol) && (a.mat != null))
                {
                    int i, j, decomp_ok = 0;
                    int solteste;
                    int n = this.nlin;
                    Matrix x = new Matrix(n, 1);
                    Matrix soma = new Matrix(n, 1);
                    Matrix independente = new Matrix(n, 1);
                    Matrix m_decomp = new Matrix(n, n);
                    double prod = 1.0;
                    if (m_decomp.mat == null) { return new Matrix(0, 0); }
                    // decomp runs on the copy a, so a.index holds the permutation read below and
                    // the caller's matrix is not changed.
                    m_decomp = a.decomp();
                    // The product of U's diagonal is the determinant up to sign; 3 * 2/3 = 2 in
                    // the example. Since zero pivots became ZERO, a singular matrix gives a
                    // product at or below ZERO and an empty result.
                    for (i = 0; i < n; i++)
                    {
                        for (j = 0; j < n; j++)
                        {
                            if (i == j) { prod *= m_decomp.get(i, j); }
                        }
                    }
                    if (Math.Abs(prod) > ZERO)
                    {
                        for (i = 0; i < n; i++)
                        {
                            // Applies the row permutation to the right-hand side: with index
                            // [1,0], x becomes [b1, b0].
                            solteste = a.index[i];
                            x.mat[i, 0] = this.mat[solteste, 0];
                        }
                        // Forward substitution with the unit-diagonal L. decomp_ok holds one more
                        // than the position of the first nonzero entry. Rows up to and including
                        // that one skip the subtraction, since every earlier solved value is zero.
                        for (i = 0; i < n; i++)
                        {
                            soma.mat[i, 0] = x.mat[i, 0];
                            if (decomp_ok > 0)
                            {
                                for (j = 0; j <= i - 1; j++) { soma.mat[i, 0] -= m_decomp.mat[i, j] * x.mat[j, 0]; }
                            }
                            else { if (Math.Abs(soma.mat[i, 0]) > 0) { decomp_ok = i + 1; } }
                            x.mat[i, 0] = soma.mat[i, 0];
                        }
                        soma.iquals(x);
                        // Back substitution with U from the bottom row up, so each soma[j] with j
                        // > i is already solved when row i uses it.
                        for (i = n - 1; i >= 0; i--)
                        {
                            soma.mat[i, 0] = x.mat[i, 0];
                            for (j = i + 1; j < this.nlin; j++) { soma.mat[i, 0] -= m_decomp.mat[i, j] * soma.mat[j, 0]; }
                            soma.mat[i, 0] = soma.mat[i, 0] / m_decomp.mat[i, i];
                        }
                        //Testa resultado.
                        for (i = 0; i < n; i++) { independente.mat[i, 0] = this.mat[i, 0]; }
                        x = a.mult(soma);
                        x = independente.sub(x);
                        double maximus = 0.0;
                        for (i = 0; i < n; i++)
                        {
                            if (Math.Abs(x.mat[i, 0]) > maximus) { maximus = Math.Abs(x.mat[i, 0]); }
                        }
                        // The direct answer is accepted when the largest residual entry is within
                        // PRECISAO, or when PRECISAOloop was set by an earlier overrun. Each
                        // acceptance lowers the shared miss count by one.
                        if (maximus <= PRECISAO || PRECISAOloop)
                        {
                            if (!(maxPRECISAOCount==0)) { --maxPRECISAOCount; }
                            return soma;
                        }
                        else
                        {
                            // Verifica se entrou em loop infinito precisao < 0.001 mesmo exigindo decomposicao.
                            ++maxPRECISAOCount;
                            // The miss count is static, so misses from every instance and from
                            // nested refinement calls add up. Once more than 550 are outstanding,
                            // PRECISAOloop is set and an exception is thrown.
                            if (maxPRECISAOCount > 550) 
                            {
                                PRECISAOloop = true;
                                throw new Exception("PRECISAO  nao atingida."); 
                            }
                            // a is a fresh copy whose testado starts false, so both convergence
                            // tests run on every call here.
                            if (a.testado == false)
                            {
                                // Row dominance is tried first, and Sassenfeld only when it fails.
                                // Either one passing selects Gauss-Seidel.
                                a.ok = a.linhas(a);
                                if (a.ok == false) { a.ok = a.sassenfeld(a); }
                                a.testado = true;
                            }
                            // Depois entra com os dois metodos das aproximacoes sucessivas
                            if (a.ok == false)
                            {
                                // Neither convergence test holds, so the LU answer is refined by
                                // residuo starting from the direct solution.
                                soma = a.residuo(a, independente, soma);
                                return soma;
                            }
                            else
                            {
                                // A convergence test passed, so Gauss-Seidel starts from the
                                // direct solution and returns its last iterate.
                                soma = a.gauss(a, independente, soma);
                                return soma;
                            }
                        }
                    }
                    return new Matrix(0, 0);
                }
                return new Matrix(0, 0); 
            }
            return new Matrix(0, 0);
        }

        /**
         * Calcula a Matriz Inversa do objeto
         * @return Um objeto do tipo matriz inversa
         */
        public Matrix inversa()
        {
            // Clears the shared precision state, so each inversion starts with a zero miss count
            // and with the residual check enforced.
            PRECISAOloop = false;
            maxPRECISAOCount = 0;
            if ((this.nlin == this.ncol) && (this.mat != null))
            {
                Matrix m1 = new Matrix(this.nlin, this.nlin);
                m1.iquals(this);
                int k, l;
                // The determinant comes from an LU of the copy m1. Its magnitude must exceed ZERO
                // and be finite, or the result is an empty matrix.
                double valor_de_det = Math.Abs(m1.det());
                if ((valor_de_det > ZERO) && (valor_de_det < double.MaxValue))
                {
                    Matrix inversa = new Matrix(this.nlin, this.nlin);
                    Matrix matriz2 = new Matrix(this.nlin, 1);
                    Matrix soma = new Matrix(this.nlin, 1);
                    // Column k of the inverse is the solution of m1*x = e_k, the k-th unit vector.
                    // For [[1,2],[3,4]], column 0 comes out as [-2, 1.5]. div copies m1, so the LU
                    // is recomputed for each column.
                    for (k = 0; k < this.nlin; k++)
                    {
                        for (l = 0; l < this.nlin; l++) { matriz2.mat[l, 0] = 0.0; }
                        matriz2.mat[k, 0] = 1.0;
                        soma = matriz2.div(m1);
                        for (l = 0; l < this.nlin; l++) { inversa.mat[l, k] = soma.mat[l, 0]; }
                    }
                    return inversa;
                }
                return new Matrix(0, 0);               
            }
            return new Matrix(0, 0);
        }

        /**
         * Calcula o determinante da matriz
         * @return um double correspondente ao valor determinado
         */
        public double det()
        {
            // Square matrices only; anything else returns 0.0. The product of U's diagonal times
            // sinal gives 3 * (2/3) * (-1) = -2 for [[1,2],[3,4]].
            if ((this.nlin == this.ncol) && (this.mat != null))
            {
                int k, l;
                int n = this.nlin;
                Matrix m1 = new Matrix(n, n);
                double valor_de_det = 1.0;
                // getU has to run before sinal is read, because its decomp sets this.sinal.
                // Reading it earlier would use the previous decomposition's sign, or 0 from the
                // constructor.
                m1 = this.getU();
                for (k = 0; k < n; k++) { for (l = 0; l < n; l++) { if (k == l) { valor_de_det *= m1.get(k, l); } } }
                valor_de_det *= this.sinal;
                return valor_de_det;
            }
            return 0.0;
        }

        /**
         * Calcula a transposta de um objeto
         * @return Um objeto do tipo matriz correspondendo a transposta
         */
        public Matrix transposta()
        {
            // Entry (k,l) moves to (l,k) in an ncol x nlin result; an empty matrix gives an empty
            // result.
            int k, l;
            Matrix m2 = new Matrix(this.ncol, this.nlin);
            for (k = 0; k < this.nlin; k++) { for (l = 0; l < this.ncol; l++) { m2.mat[l, k] = this.mat[k, l]; } }
            return m2;
        }

        /**
         * Ajuste de curvas as funcoes Exponenciais Y = A * EXP(B * X)
         * @param double[] y O vetor de dados de Y.
         * @param double[] x O vetor de dados de X.
         * @param int N O numero de dados lidos.
         * @param double[] a Parametros da exponencial.
         * @param double[] _error Erro individual.
         * @param double[] _var Variancias dos Parametros.
         * @param double[] desv Desvio.
         */
        public void exp_fit(double[] y, double[] x, int N, double[] a, double[] _error, double[] _var, double[] desv)
        {
            // Fits y = A*exp(B*x) by linear least squares on ln y with design columns [1, x]: hat
            // = (MᵀM)⁻¹MᵀY gives ln A and B. All y must be positive, since Math.Log returns NaN or
            // negative infinity otherwise. Points (0,1) and (1,e) give hat [0,1], so A = 1 and B =
            // 1.
            if (N < 2) { return; }
            if (a.Length < 2) { return; }
            // dados de desvio e erro por paramentro
            desv[0] = 0;
            desv[1] = 0;

            int i, j;
            for (j = 0; j < 2; j++) { a[j] = 0; }
            Matrix m = new Matrix(N, 2);
            Matrix Y = new Matrix(N, 1);
            Matrix At, W, hat;
            Matrix Error = new Matrix(N, 1);
            hat = new Matrix(2, 1);
            double frst = x[0];
            bool sosame = true;
            for (i = 0; i < N; i++)
            {
                // The logarithm moves the exponential model onto the linear design matrix built
                // alongside it.
                Y.mat[i, 0] = Math.Log(y[i]);
                m.mat[i, 0] = 1.0;
                m.mat[i, 1] = x[i];
                desv[0] += y[i];
                if (x[i] != frst) { sosame = false; }
            }
            desv[0] /= N;
            // When every x is equal, MᵀM is singular, so A becomes the mean of y and B is 0.
            if (sosame == true) { a[0] = desv[0]; a[1] = 0; return; }

            Matrix M = m.transposta();
            At = M.mult(m).inversa();
            W = M.mult(Y);

            hat = At.mult(W);
            Error = Y.sub(m.mult(hat));

            a[0] = Math.Exp(hat.mat[0, 0]);
            a[1] = hat.mat[1, 0];

            if (_var.Length > 1)
            {
                // Stores the diagonal of (MᵀM)⁻¹, with the intercept term passed through Math.Exp
                // to match A.
                _var[0] = Math.Exp(At.mat[0, 0]);
                _var[1] = At.mat[1, 1];
            }

            if (_error.Length >= N)
            {
                for (i = 0; (i < N) && (i < Error.nlin); i++)
                {
                    // Residuals are measured on the original y scale, not on ln y. desv[1] becomes
                    // their root mean square, and stays 0 when _error is shorter than N.
                    _error[i] = y[i] - a[0] * Math.Exp(a[1] * x[i]);
                    desv[1] += _error[i] * _error[i];
                }
            }
            desv[1] /= N;
            desv[1] = Math.Sqrt(desv[1]);
        }

        /**
         * Ajuste de curvas as funcoes de Y = A + B*X + C*X² + ... K*Xⁿ
         * @param double[] y O vetor de dados de Y.
         * @param double[] x O vetor de dados de X.
         * @param int N O numero de dados lidos. N>= 2
         * @param int M O grau do polinomio. M >= 0
         * @param double[] a Os coeficientes do polinomio, lembrando a ordem.
         * @param double[] _error Erros individuais de cada dado sobre o ajuste.
         * @param double[] _var Variancias dos coeficientes.
         * @param double[] desv Desvio padrao da configuracao.
         */
        public void polyfit(double[] y, double[] x, int N, int M, double[] a, double[] _error, double[] _var, double[] desv)
        {
            // N is reduced to fit y, x and _error, and M to fit a and _var, so the loops below
            // stay inside the caller's arrays.
            if (N > y.Length) { N = y.Length; }
            if (N > x.Length) { N = x.Length; }
            if (N > _error.Length) { N = _error.Length; };
            if (a.Length < M + 1) { M = a.Length - 1; }
            if (_var.Length < M + 1) { M = _var.Length - 1; }
            if (N < 2) { return; }

            // dados de desvio e erro por paramentro
            desv[0] = 0.0;
            desv[1] = 0.0;
            int i;
            int j = 0;
            for (j = 0; j < (M + 1); j++) { a[j] = 0; }
            // The degree is clamped to 0..18 and to at most N - 1, so there are no more unknowns
            // than points. For example, N = 3 with M = 5 becomes a quadratic through all three
            // points.
            if (M < 0) { M = 0; }
            if (M > 18) { M = 18; }
            if (M > N - 1) { M = N - 1; }

            // Vandermonde design matrix: row i holds x_i to the powers 0..M. Math.Pow(0,0) is 1,
            // so the constant column is 1 even at x = 0.
            Matrix m = new Matrix(N, M + 1);
            Matrix M_;
            Matrix Y = new Matrix(N, 1);
            Matrix At, W, hat;
            Matrix Error = new Matrix(N, 1);
            hat = new Matrix(M + 1, 1);
            double frst = x[0];
            bool sosame = true;

            for (i = 0; i < N; i++)
            {
                Y.mat[i, 0] = y[i];
                desv[0] += y[i];
                if (x[i] != frst) { sosame = false; }
                for (j = 0; j < (M + 1); j++)
                {
                    double dfg = Math.Pow(x[i], j);
                    m.mat[i, j] = dfg;
                }
            }
            desv[0] /= N;

            // Preloads a constant fit: a[0] is the mean of y, the other coefficients are 0,
            // residuals are taken about the mean, and desv[1] is built from those residuals. These
            // values stay as the result when all x coincide or the inversion fails.
            a[0] = desv[0];  // par0 primeiro ponto.
            if (_var.Length > M) { _var[0] = desv[0]; } // erro 0 primeiro ponto.
            if (_error.Length >= N) { _error[0] = y[0] - desv[0]; }  // variancia 0 primeiro ponto.
            desv[1] += _error[0] * _error[0];
            for (j = 1; j < (M + 1); j++) { a[j] = 0.0; } // par demais pontos
            if (_var.Length > M) { for (j = 1; j < (M + 1); j++) { _var[j] = 0.0; } } // erro demais pontos
            if (_error.Length >= N) { for (i = 0; i < N; i++) { _error[i] = y[i] - desv[0]; desv[1] += _error[i] * _error[i]; } } // variancia demais pontos.

            desv[1] = Math.Sqrt(desv[1] / N);

            if (sosame == true)  // caso todos os pontos sejam iguais em x, diferente de zero, faz media dos y e acabou.
            {
                return;
            }
            else
            {
                M_ = m.transposta();
                // At is (MᵀM)⁻¹. It comes back empty when the determinant is not above ZERO, which
                // the check below catches.
                At = M_.mult(m).inversa();

                if ((At.ncol == 0) || (At.nlin == 0)) { return; }

                W = M_.mult(Y);
                // Coefficients run from the constant term upward. For x=[0,1,2], y=[1,3,5] and
                // M=1, this gives a=[1,2] with zero residuals.
                hat = At.mult(W);
                Error = Y.sub(m.mult(hat));

                // Coeficientes do sistema
                for (j = 0; (j < M + 1) && (j < hat.nlin); j++)
                {
                    a[j] = hat.mat[j, 0];
                }
                // Variancia do sistema
                if (_var.Length > M)
                {
                    for (j = 0; (j < M + 1) && (j < At.nlin); j++)
                    {
                        // Stores the diagonal of (MᵀM)⁻¹ as the variances.
                        _var[j] = At.mat[j, j];
                    }
                }
                // Erro do sistema e desvio padrao do sistema.
                desv[1] = 0.0;
                if (_error.Length >= N)
                {
                    for (i = 0; (i < N) && (i < Error.nlin); i++)
                    {
                        _error[i] = Error.mat[i, 0];
                        desv[1] += Error.mat[i, 0] * Error.mat[i, 0];
                    }
                }
                // Root mean square of the residuals: residuals [1,-1,0,0] give sqrt(2/4) ≈ 0.707.
                desv[1] /= N;
                desv[1] = Math.Sqrt(desv[1]);
            }
        }

        #region Interpolacao por Spline Cubica

        /// <summary>
        /// Slides a window of MaxPoints consecutive points (clamped to 3..6 and to the point count)
        /// along the data and fits a local spline to each window. ai..di get the x³, x², x and
        /// constant coefficients, in absolute x, for each of the Count - 1 intervals. For 5 points
        /// with MaxPoints 4, the first window gives intervals 0 and 1, and the last gives intervals
        /// 2 and 3.
        /// </summary>
        public static void CubicSpline(int MaxPoints, List<double> X, List<double> Y, out List<double> ai, out List<double> bi, out List<double> ci, out List<double> di)
        {
            ai = null;
            bi = null;
            ci = null;
            di = null;
            // Invalid input leaves all four lists null. A window that fails stops the loop and
            // leaves the lists partly filled.
            if (X == null || Y == null || X.Count < 3 || X.Count != Y.Count) { return; }
            if (MaxPoints < 3) { MaxPoints = 3; }
            if (MaxPoints > 6) { MaxPoints = 6; }
            if (MaxPoints > X.Count) { MaxPoints = X.Count; }
            ai = new List<double>();
            bi = new List<double>();
            ci = new List<double>();
            di = new List<double>();

            for (int x = 0; x <= X.Count - MaxPoints; x++)
            {
                List<double> X_; List<double> Y_; double[] a;
                X_ = new List<double>(); Y_ = new List<double>();
                for (int i = x; i < x + MaxPoints; i++) { X_.Add(X[i]); Y_.Add(Y[i]); }
                CubicSpline( X_, Y_, out a);
                if (a != null)
                {
                    // With 3-point windows, each window contributes its first interval. With
                    // larger windows, only the first window contributes its first interval, and
                    // every window contributes its second, so each data interval is taken from a
                    // window where it is not at the edge.
                    if (x == 0 || MaxPoints <= 3)
                    {
                        ai.Add(a[0]); bi.Add(a[1]); ci.Add(a[2]); di.Add(a[3]);
                    }
                    if (MaxPoints > 3)
                    {
                        ai.Add(a[4]); bi.Add(a[5]); ci.Add(a[6]); di.Add(a[7]);
                    }
                    // The last window also contributes its remaining intervals, 4 coefficients at
                    // a time, up to (MaxPoints - 1)*4, which closes the run at the final data
                    // interval.
                    if (x == X.Count - MaxPoints)
                    {
                        int k = 4;
                        if (MaxPoints > 3) { k = 8; }
                        while (k < (MaxPoints - 1) * 4)
                        {
                            ai.Add(a[k++]); bi.Add(a[k++]); ci.Add(a[k++]); di.Add(a[k++]);
                        }
                    }
                }
                else { return; }
            }
        }

        /// <summary>
        /// Builds a square system of 4(n-1) equations for n points: 2(n-1) interpolation rows, n-2
        /// first-derivative and n-2 second-derivative continuity rows, and 2 end rows setting the
        /// second derivative to zero. It solves them through the normal equations with inversa. For
        /// 3 points, rows 0-3 interpolate, row 4 matches slopes at X1, row 5 matches curvature at
        /// X1, and rows 6 and 7 fix curvature at X0 and X2.
        /// </summary>
        protected static void CubicSpline(List<double> X, List<double> Y, out double[] a)
        {
            try
            {
                // a starts null, so every early return, a failed inversion and any exception
                // caught below leave it null.
                a = null;
                if (X == null || Y == null || X.Count < 3 || X.Count != Y.Count) { return; }
                int N = (X.Count - 1) * 4;
                int M = (X.Count - 1) * 4;
                double[] Error = new double[2];
                double[] _error = new double[N];
                double[] _var = new double[M];
                Error[0] = 0;
                Error[1] = 0;
                int i, j;
                Matrix m = new Matrix(N, M);
                Matrix M_;
                Matrix Y_ = new Matrix(N, 1);
                Matrix At, W, hat;
                Matrix Error_ = new Matrix(N, 1);
                hat = new Matrix(M, 1);
                for (i = 0; i < N; i++)
                {
                    // Rows below 2(n-1) are interpolation rows. Interval floor(i/2) is evaluated
                    // at point ceil(i/2), so row 1 puts interval 0 at X1 and row 2 puts interval 1
                    // at X1. Columns go x³, x², x, 1.
                    double dx = ((double)i) / 2;
                    if (dx < (double)(Y.Count - 1))
                    {
                        int fdx = (int)Math.Ceiling(dx);
                        Y_.mat[i, 0] = Y[fdx];
                        Error[0] += Y[fdx];
                        int dx1 = (int)Math.Floor(dx);
                        for (j = dx1 * 4; j < dx1 * 4 + 4; j++)
                        {
                            int jm = j / 4;
                            int jn = j - jm * 4;
                            double val = Math.Pow(X[fdx], ((double)(3 - jn)));
                            m.mat[i, j] = val;
                        }
                    }
                    else
                    {
                        Y_.mat[i, 0] = 0;
                        //Segunda Derivada no ponto final
                        if (i == M - 1)
                        {
                            // Last row: 6x*a + 2*b = 0 for the last interval at the final point.
                            double a_ = X[X.Count - 1];
                            m.mat[i, M - 4] = 3 * (2 * a_);
                            m.mat[i, M - 3] = 2;
                        }
                        else
                        {
                            //Segunda Derivada no ponto inicial
                            if (i == M - 2)
                            {
                                // Second to last row: the same zero-curvature condition for
                                // interval 0 at X0.
                                double a_ = X[0];
                                m.mat[i, 0] = 3 * (2 * a_);
                                m.mat[i, 1] = 2;
                            }
                            else
                            {
                                //Primeira derivada nos pontos intermediarios.
                                if (i < (M - X.Count))
                                { //Primeira Derivada da Spline, p'(x).
                                    // Slope continuity at interior point s: the derivative of
                                    // interval s-1 minus the derivative of interval s is 0, with
                                    // the second interval's columns 4 to the right.
                                    int s = i - (X.Count - 1) * 2 + 1;
                                    double s_ = X[s];
                                    int d = (i - (X.Count - 1) * 2) * 4;
                                    m.mat[i, d] = 3 * Math.Pow(s_, 2);
                                    m.mat[i, d + 1] = 2 * s_;
                                    m.mat[i, d + 2] = 1;
                                    m.mat[i, d + 4] = -(3 * Math.Pow(s_, 2));
                                    m.mat[i, d + 5] = -2 * s_;
                                    m.mat[i, d + 6] = -1;
                                }
                                else
                                {
                                    // Segunda Derivada dos pontos intermediarios.
                                    if (i < (M - 2))
                                    { //Segunda Derivada da Spline, p''(x).
                                        // Curvature continuity at interior point ts: 6x*a + 2*b of
                                        // interval ts-1 minus the same for interval ts is 0.
                                        int ts = i - (X.Count - 1) * 3 + 2;
                                        double d3 = X[ts];
                                        int md = (i - (X.Count - 1) * 3 + 1) * 4;
                                        m.mat[i, md] = 6 * d3;
                                        m.mat[i, md + 1] = 2;
                                        m.mat[i, md + 4] = -(6 * d3);
                                        m.mat[i, md + 5] = -2;
                                    }
                                }
                            }
                        }
                    }
                }
                Error[0] /= N;
                _var[0] = Error[0];
                _error[0] = Y[0] - Error[0];
                Error[1] += _error[0] * _error[0];
                Error[1] = Math.Sqrt(Error[1] / N);

                M_ = m.transposta();
                At = M_.mult(m).inversa();
                // A failed inversion returns with a still null, which stops the public
                // CubicSpline.
                if ((At.ncol == 0) || (At.nlin == 0)) { return; }
                W = M_.mult(Y_);
                hat = At.mult(W);
                Error_ = Y_.sub(m.mult(hat));
                // Holds 4 coefficients per interval in the same x³, x², x, 1 order as the design
                // columns.
                a = new double[M];
                // Coeficientes do sistema
                for (j = 0; (j < M) && (j < hat.nlin); j++)
                {
                    a[j] = hat.mat[j, 0];
                }
                // Variancia do sistema
                if (_var.Length > M)
                {
                    for (j = 0; (j < M) && (j < At.nlin); j++)
                    {
                        _var[j] = At.mat[j, j];
                    }
                }
                // Erro do sistema e desvio padrao do sistema.
                if (_error.Length >= N)
                {
                    for (i = 0; (i < N) && (i < Error_.nlin); i++)
                    {
                        _error[i] = Error_.mat[i, 0];
                        Error[1] += Error_.mat[i, 0] * Error_.mat[i, 0];
                    }
                }
                Error[1] /= N;
                Error[1] = Math.Sqrt(Error[1]);
            }
            catch
            {
                // Any exception, including the precision exception from div(Matrix), turns into a
                // null result instead of reaching the caller.
                a = null;
            }
        }

        #endregion
    }
}
