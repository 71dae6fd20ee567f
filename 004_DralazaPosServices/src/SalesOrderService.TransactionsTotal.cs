/*
 * Builds transaction totals for a reporting period as anonymous objects, taking rows from the
 * document repository's TransactionsTotal and reshaping them. The method first sets the current
 * window (from, to) and a previous window (lastFrom, lastTo) of the same length that ends the day
 * before from. The groupBy value picks one of two shapes. At or below Day, repository rows pass
 * through one by one with Type as text. Above Day, rows are grouped by GroupedDate and turned into
 * cash, card, bill and balance columns. The comparison value decides whether both windows come
 * back as Data1 and Data2, or only the current window as Data.
 */
using System;
using System.Linq;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : Dralaza.Pos.Services.Contracts.ISalesOrderService
    {
        /// <summary>
        /// Returns object because each branch builds a different anonymous type, so callers can
        /// read it only by reflection or by serializing it. to must have a value unless groupBy and
        /// comparison are both None, and from must too whenever lastFrom or lastTo is null, because
        /// their Value is read below and throws InvalidOperationException when empty.
        /// </summary>
        public object TransactionsTotal(DateTime? from, DateTime? to, DateTime? lastFrom, DateTime? lastTo, Entities.GroupBy groupBy, Entities.Comparison comparison = Entities.Comparison.None)
        {
            // Defaults apply only when neither grouping nor comparison is requested; the current
            // calendar year by the local clock is then used.
            if (groupBy == Entities.GroupBy.None && comparison == Entities.Comparison.None)
            {
                if (!from.HasValue)
                {
                    from = new DateTime(DateTime.Now.Year, 1, 1);
                }
                if (!to.HasValue)
                {
                    // This is midnight at the start of the last day; the step after this block
                    // stretches it to that day's end.
                    to = new DateTime(DateTime.Now.Year, 12, 31);
                }
            }
            // to is moved to the end of its day: 23.9999 hours is 23:59:59.64, so a to of midnight
            // covers the whole day except its last 0.36 seconds. A to that already carries a time
            // is pushed by the same amount, past its own day, so 12:00 becomes 11:59:59.64 on the
            // next day.
            to = to.Value.AddHours(23.9999);
            if (!lastFrom.HasValue)
            {
                // The previous window starts as far before from as to lies after it. Example: from
                // is day 1 at midnight and to is day 7, extended to 23:59:59.64, so the span is 6
                // days 23:59:59.64. lastFrom is then day -6 at 00:00:00.36, and with lastTo the
                // previous window has the same length as the current one.
                lastFrom = from.Value.AddMilliseconds(-1 * (to.Value - from.Value).TotalMilliseconds);
            }
            if (!lastTo.HasValue)
            {
                // lastTo is the day before from. Like to, it is extended to the end of that day.
                lastTo = from.Value.AddDays(-1).AddHours(23.9999);
            }
            // Relies on the numeric order of GroupBy: any value whose underlying number is not
            // above Day takes the row-by-row shape, and all others take the grouped shape.
            if (groupBy <= Entities.GroupBy.Day)
            {
                // Daily and Monthly build the same shape here; the comparison value changes
                // neither the windows nor the data, only which branch runs.
                if (comparison == Entities.Comparison.Daily)
                {
                    // Data1 covers the previous window and Data2 the current one, both grouped by
                    // the same groupBy, so their GroupedDate buckets can be lined up. Type is sent
                    // as the enum name, not its number. The repository is called while this object
                    // is built, but the Select projections are deferred: they run when the result
                    // is enumerated, for example during serialization, and again on each
                    // enumeration.
                    return new
                    {
                        Comparison = new
                        {
                            LastFrom = lastFrom,
                            LastTo = lastTo,
                            CurrentFrom = from,
                            CurrentTo = to
                        },
                        GroupBy = groupBy.ToString().ToUpper(),
                        Data1 = _documentRepository.TransactionsTotal(lastFrom, lastTo, groupBy).Select(a => new
                        {
                            VatAmount = a.VatAmount,
                            SubTotal = a.SubTotal,
                            Total = a.Total,
                            Type = a.Type.ToString(),
                            GroupedDate = a.GroupedDate
                        }),
                        Data2 = _documentRepository.TransactionsTotal(from, to, groupBy).Select(a => new
                        {
                            VatAmount = a.VatAmount,
                            SubTotal = a.SubTotal,
                            Total = a.Total,
                            Type = a.Type.ToString(),
                            GroupedDate = a.GroupedDate
                        })
                    };
                }
                else if (comparison == Entities.Comparison.Monthly)
                {
                    // Same output as the Daily branch above, field for field.
                    return new
                    {
                        Comparison = new
                        {
                            LastFrom = lastFrom,
                            LastTo = lastTo,
                            CurrentFrom = from,
                            CurrentTo = to
                        },
                        GroupBy = groupBy.ToString().ToUpper(),
                        Data1 = _documentRepository.TransactionsTotal(lastFrom, lastTo, groupBy).Select(a => new
                        {
                            VatAmount = a.VatAmount,
                            SubTotal = a.SubTotal,
                            Total = a.Total,
                            Type = a.Type.ToString(),
                            GroupedDate = a.GroupedDate
                        }),
                        Data2 = _documentRepository.TransactionsTotal(from, to, groupBy).Select(a => new
                        {
                            VatAmount = a.VatAmount,
                            SubTotal = a.SubTotal,
                            Total = a.Total,
                            Type = a.Type.ToString(),
                            GroupedDate = a.GroupedDate
                        })
                    };
                }
                else
                {
                    // Without a comparison only the current window is queried; Level echoes the
                    // bounds actually used, including any defaulted year and the end-of-day to.
                    return new
                    {
                        Level = new
                        {
                            From = from,
                            To = to
                        },
                        GroupBy = groupBy.ToString().ToUpper(),
                        Data = _documentRepository.TransactionsTotal(from, to, groupBy).Select(a => new { VatAmount = a.VatAmount, SubTotal = a.SubTotal, Total = a.Total, Type = a.Type.ToString(), GroupedDate = a.GroupedDate })
                    };
                }
            
            }
            else
            {
                // Above Day, rows that share a GroupedDate are folded into one record per bucket,
                // with the transaction types spread across columns.
                if (comparison == Entities.Comparison.Daily)
                {
                    // Data1 is the previous window and Data2 the current one, each folded by the
                    // same per-bucket rules.
                    return new
                    {
                        Comparison = new
                        {
                            LastFrom = lastFrom,
                            LastTo = lastTo,
                            CurrentFrom = from,
                            CurrentTo = to
                        },
                        GroupBy = groupBy.ToString().ToUpper(),
                        Data1 = _documentRepository.TransactionsTotal(lastFrom, lastTo, groupBy).GroupBy(a => a.GroupedDate).Select(g =>
                        {
                            // The bucket key; all repository rows with an equal GroupedDate end up
                            // in this one record.
                            var p = g.Key;
                            // Sum over nullable doubles skips nulls and returns 0 for an empty
                            // sequence, so a bucket with no cash rows gives 0 here, not null.
                            var cp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            // Card and Voucher are counted together as CardTotal. Here the empty
                            // case is handled with ?? instead of DefaultIfEmpty; both give 0 for a
                            // bucket with no such rows.
                            var cz = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).Sum() ?? 0;
                            // Bill rows stay apart from cash and card and enter only BillTotal and
                            // the deduction in BCashTotal.
                            var bp = g.Where(s => s != null && s.Type == TransactionType.Bill).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            // Cash and card/voucher are summed again for the balances with the
                            // same filters as cp and cz, so these values equal theirs.
                            var ccp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bcz = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            // Cash minus card and voucher, with bills taken off in the next step.
                            // Example: a bucket with Cash 100, Card 30, Voucher 20 and Bill 10
                            // gives CashTotal 100, CardTotal 50, BillTotal 10, BCashTotal 40 and
                            // BCardTotal 50.
                            var bccp = ccp != null && bcz != null ? ccp - bcz : null;
                            // Nullable subtraction: the result is null only if bccp is null;
                            // otherwise the bucket's bill total is taken off.
                            bccp = bccp - g.Where(s => s != null && s.Type == TransactionType.Bill).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();

                            var bcp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bcz1 = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            // BCardTotal is cash minus card and voucher without the bill
                            // deduction, so it is larger than BCashTotal by exactly BillTotal.
                            var bcc = bcp != null && bcz1 != null ? bcp - bcz1 : null;

                            // One record per GroupedDate bucket; Enumerable.GroupBy orders buckets
                            // by where each date first appears in the repository rows.
                            return new
                            {
                                GroupedDate = p,
                                CashTotal = cp,
                                CardTotal = cz,
                                BillTotal = bp,
                                BCashTotal = bccp,
                                BCardTotal = bcc
                            };
                        }),
                        Data2 = _documentRepository.TransactionsTotal(from, to, groupBy).GroupBy(a => a.GroupedDate).Select(g =>
                        {
                            // Current-window buckets, built by the same rules as Data1; here cz
                            // uses DefaultIfEmpty, which gives the same result.
                            var p = g.Key;
                            var cp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var cz = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bp = g.Where(s => s != null && s.Type == TransactionType.Bill).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var ccp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bcz = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bccp = ccp != null && bcz != null ? ccp - bcz : null;
                            bccp = bccp - g.Where(s => s != null && s.Type == TransactionType.Bill).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();

                            var bcp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bcz1 = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bcc = bcp != null && bcz1 != null ? bcp - bcz1 : null;

                            return new
                            {
                                GroupedDate = p,
                                CashTotal = cp,
                                CardTotal = cz,
                                BillTotal = bp,
                                BCashTotal = bccp,
                                BCardTotal = bcc
                            };
                        })
                    };
                }
                else if (comparison == Entities.Comparison.Monthly)
                {
                    // Same output as the Daily branch above, field for field.
                    return new
                    {
                        Comparison = new
                        {
                            LastFrom = lastFrom,
                            LastTo = lastTo,
                            CurrentFrom = from,
                            CurrentTo = to
                        },
                        GroupBy = groupBy.ToString().ToUpper(),
                        Data1 = _documentRepository.TransactionsTotal(lastFrom, lastTo, groupBy).GroupBy(a => a.GroupedDate).Select(g =>
                        {
                            // Previous-window buckets, folded by the same rules as in the Daily
                            // branch.
                            var p = g.Key;
                            var cp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var cz = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bp = g.Where(s => s != null && s.Type == TransactionType.Bill).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var ccp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bcz = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bccp = ccp != null && bcz != null ? ccp - bcz : null;
                            bccp = bccp - g.Where(s => s != null && s.Type == TransactionType.Bill).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();

                            var bcp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bcz1 = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bcc = bcp != null && bcz1 != null ? bcp - bcz1 : null;

                            return new
                            {
                                GroupedDate = p,
                                CashTotal = cp,
                                CardTotal = cz,
                                BillTotal = bp,
                                BCashTotal = bccp,
                                BCardTotal = bcc
                            };
                        }),
                        Data2 = _documentRepository.TransactionsTotal(from, to, groupBy).GroupBy(a => a.GroupedDate).Select(g =>
                        {
                            // Current-window buckets, folded by the same rules.
                            var p = g.Key;
                            var cp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var cz = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bp = g.Where(s => s != null && s.Type == TransactionType.Bill).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var ccp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bcz = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bccp = ccp != null && bcz != null ? ccp - bcz : null;
                            bccp = bccp - g.Where(s => s != null && s.Type == TransactionType.Bill).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();

                            var bcp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bcz1 = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bcc = bcp != null && bcz1 != null ? bcp - bcz1 : null;

                            return new
                            {
                                GroupedDate = p,
                                CashTotal = cp,
                                CardTotal = cz,
                                BillTotal = bp,
                                BCashTotal = bccp,
                                BCardTotal = bcc
                            };
                        })
                    };
                }
                else
                {
                    // Only the current window, folded per GroupedDate bucket; Level carries the
                    // bounds used.
                    return new
                    {
                        Level = new
                        {
                            From = from,
                            To = to
                        },
                        GroupBy = groupBy.ToString().ToUpper(),
                        Data = _documentRepository.TransactionsTotal(from, to, groupBy).GroupBy(a => a.GroupedDate).Select(g =>
                        {
                            // Same per-bucket rules: cash; card plus voucher; bill; cash less
                            // card/voucher less bill; and cash less card/voucher.
                            var p = g.Key;
                            var cp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var cz = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bp = g.Where(s => s != null && s.Type == TransactionType.Bill).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var ccp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bcz = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bccp = ccp != null && bcz != null ? ccp - bcz : null;
                            bccp = bccp - g.Where(s => s != null && s.Type == TransactionType.Bill).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();

                            var bcp = g.Where(s => s.Type == TransactionType.Cash).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bcz1 = g.Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Voucher).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum();
                            var bcc = bcp != null && bcz1 != null ? bcp - bcz1 : null;

                            // Rows whose type is not Cash, Card, Voucher or Bill count toward no
                            // total, but their GroupedDate still produces a record, with zeros
                            // where no matching rows exist.
                            return new
                            {
                                GroupedDate = p,
                                CashTotal = cp,
                                CardTotal = cz,
                                BillTotal = bp,
                                BCashTotal = bccp,
                                BCardTotal = bcc
                            };
                        })
                    };
                }
            }
        }
    }
}
