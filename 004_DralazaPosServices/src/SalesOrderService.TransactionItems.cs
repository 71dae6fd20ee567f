/*
 * Builds sales-report data for chosen products or product categories over a date range, and
 * optionally over a second, earlier range. The single method first fills in missing dates and then
 * loads the names of every requested id. It then asks the document repository for transaction rows
 * for each period and shapes them into an anonymous object whose fields depend on the grouping and
 * comparison mode. For the Year, Month, Day, Week and Quarter groupings the rows are passed
 * through one for one. Every other grouping value folds rows sharing a date and name into one row,
 * with columns split by transaction type.
 */
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services;

public partial class SalesOrderService:ISalesOrderService
{
    /// <summary>
    /// Returns an untyped object whose shape changes by branch: callers must not assume fields such
    /// as lastItems, oldDateFrom, note or lastTargetName exist in every case. compareItems.current
    /// holds the ids reported for the from/to period and compareItems.last holds the ids for the
    /// lastFrom/lastTo period. byProducts decides whether those ids are product ids or product
    /// category ids. The flag is used both for the name lookup and for the repository query, so the
    /// two stay consistent.
    /// </summary>
    public object TransactionItems(CompareModel compareItems, DateTime? from, DateTime? to,
        DateTime? lastFrom, DateTime? lastTo,
        GroupBy groupBy = GroupBy.Month, Comparison comparison = Comparison.Solo, bool byProducts = true)
    {
        // t is read by the switch and the label fields below.
        var t = groupBy;
        // c is read only by the defaulting check; the later branches test comparison directly.
        var c = comparison;
        // Dates are defaulted only for monthly grouping in Solo mode; in every other combination
        // from and to must be supplied, because the next steps read from.Value and to.Value.
        if (t == GroupBy.Month && c == Comparison.Solo)
        {
            // Default start is the first day of the current year by the local clock.
            from ??= new DateTime(DateTime.Now.Year, 1, 1);
            // Default end is midnight at the start of the last day of the year; the step below
            // stretches it to cover that whole day.
            to ??= new DateTime(DateTime.Now.Year, 12, 31);
        }

        // Pushes the end to just before the next midnight: 24 − 0.0001 hours is 23.9999 h, so a
        // 00:00 end becomes 23:59:59.64 of the same day. The stretched value is what is queried
        // and what is returned in attributes.to.
        to = to.Value.AddHours(24 - 0.0001);
        // The previous period defaults to one of the same length ending at from. For example, with
        // from at 00:00 on day 1 and to stretched to the end of day 10, the span is 10 days less
        // 0.36 s. lastFrom then falls that span before from. The span is measured after the
        // stretch above, so the order of these lines matters.
        lastFrom ??= from.Value.AddMilliseconds(-1 * (to.Value - from.Value).TotalMilliseconds);
        // lastTo defaults to midnight one day before from and, unlike to, is not stretched to the
        // end of its day.
        lastTo ??= from.Value.AddDays(-1);

        // Loads id and name for every id in either list with one query, and ToList materialises
        // it. The names/lastNames filters below then run in memory against this list. Ids with no
        // matching record simply produce no name.
        var products = (byProducts
                ? _productRepository.Search(g => g.Where(gg => compareItems.current.Contains(gg.Id) ||
                                                               compareItems.last.Contains(gg.Id))).Select(p =>
                    new { p.Id, p.Name })
                : _productCategoryRepository.Search(g => g.Where(gg => compareItems.current.Contains(gg.Id) ||
                                                                       compareItems.last.Contains(gg.Id))).Select(p =>
                    new { p.Id, p.Name }))
            .ToList();
        // The listed grouping values return repository rows as they are, while any other value
        // reaches default, where rows are grouped by date and name and pivoted by transaction
        // type.
        switch (t)
        {
            // Within this case Compare and ExportMonthly return both periods; any other comparison
            // value returns the current period only.
            case GroupBy.Year or GroupBy.Month or GroupBy.Day or GroupBy.Week or GroupBy.Quarter:
                // Each period pairs its own id list with its own dates: last ids with
                // lastFrom/lastTo, current ids with from/to.
                if (comparison == Comparison.Compare)
                    return new
                    {
                        attributes =
                            new
                            {
                                oldDateFrom = lastFrom, oldDateTo = lastTo, from = from, to = to
                            },
                        lastNames = from g in products
                            where compareItems.last.Contains(g.Id)
                            select g.Name,

                        note = t.ToString().ToUpper(),

                        lastItems =
                            from a in _documentRepository.TransactionItems(compareItems.last, lastFrom, lastTo, groupBy, byProducts)
                            select new
                            {
                                // One output row per repository row, with no aggregation. The
                                // transaction type is sent as its enum name string, so a row's
                                // meaning depends on that string.
                                name = a.Name,
                                price = a.AveragePrice,
                                vat = a.VatAmount,
                                subTotal=a.SubTotal,
                                total = a.Total,
                                type = a.Type.ToString(),
                                date = a.GroupedDate,
                            },
                        names = from g in products
                            where compareItems.current.Contains(g.Id)
                            select g.Name,

                        items =
                            from a in _documentRepository.TransactionItems(compareItems.current, @from, to, groupBy, byProducts)
                            select new
                            {
                                // Same projection as the previous-period rows, but over the
                                // current ids and dates. The repository call runs when the object
                                // is built, while the select is lazy and runs when the result is
                                // enumerated, for example during serialization.
                                name = a.Name,
                                price = a.AveragePrice,
                                vat = a.VatAmount,
                                subTotal=a.SubTotal,
                                total = a.Total,
                                type = a.Type.ToString(),
                                date = a.GroupedDate,
                            },
                    };


                // Returns the same data as Compare in this case; the only difference is that the
                // grouping label is carried in lastTargetName instead of note.
                if (comparison == Comparison.ExportMonthly)
                    return new
                    {
                        attributes =
                            new
                            {
                                oldDateFrom = lastFrom, oldDateTo = lastTo, from = from, to = to
                            },
                        lastTargetName = t.ToString().ToUpper(),
                        lastNames = from g in products
                            where compareItems.last.Contains(g.Id)
                            select g.Name,

                        lastItems =
                            from a in _documentRepository.TransactionItems(compareItems.last, lastFrom, lastTo, groupBy, byProducts)
                            select new
                            {
                                // Row layout matches the Compare branch, so consumers can read
                                // both modes with one row format.
                                name = a.Name,
                                price = a.AveragePrice,
                                vat = a.VatAmount,
                                subTotal=a.SubTotal,
                                total = a.Total,
                                type = a.Type.ToString(),
                                date = a.GroupedDate,
                            },
                        names = from g in products
                            where compareItems.current.Contains(g.Id)
                            select g.Name,

                        items =
                            from a in _documentRepository.TransactionItems(compareItems.current, @from, to, groupBy, byProducts)
                            select new
                            {
                                // Current-period rows again pass through unchanged; nothing here
                                // is combined by date.
                                name = a.Name,
                                price = a.AveragePrice,
                                vat = a.VatAmount,
                                subTotal=a.SubTotal,
                                total = a.Total,
                                type = a.Type.ToString(),
                                date = a.GroupedDate,
                            },
                    };

                // Single-period result: attributes holds only from and to, with no previous-period
                // fields.
                return new
                {
                    attributes =
                        new
                        {
                            from = from, to = to
                        },
                    note = t.ToString().ToUpper(),

                    names = from g in products
                        where compareItems.current.Contains(g.Id)
                        select g.Name,

                    items =
                        from a in _documentRepository.TransactionItems(compareItems.current, @from, to, groupBy, byProducts)
                        select new
                        {
                            // Same per-row projection as the branches above, over the current ids
                            // and dates.
                            name = a.Name,
                            price = a.AveragePrice,
                            vat = a.VatAmount,
                            subTotal=a.SubTotal,
                            total = a.Total,
                            type = a.Type.ToString(),
                            date = a.GroupedDate,
                        },
                };

            // Here several repository rows with the same GroupedDate and Name, for example one per
            // transaction type, collapse into one output row.
            default:

                // Compare in this case calls ToList on both item lists, so the repository rows are
                // grouped and summed when the result is built rather than when it is serialized.
                if (comparison == Comparison.Compare)
                    return new
                    {
                        attributes =
                            new
                            {
                                oldDateFrom = lastFrom, oldDateTo = lastTo,
                                from, to
                            },

                        lastTargetName = t.ToString().ToUpper(),

                        lastNames = from g in products
                            where compareItems.last.Contains(g.Id)
                            select g.Name,

                        lastItems =
                            (from a in _documentRepository.TransactionItems(compareItems.last, lastFrom, lastTo,
                                        groupBy, byProducts)
                                group a by new { a.GroupedDate, a.Name }
                                into g
                                where g.Key != null
                                select new
                                {
                                    // Per date and name: price is the mean AveragePrice of Sales
                                    // rows, or null when there are none, since Average over
                                    // double? ignores an empty set. purchased is the mean for
                                    // Purchase rows, or null. sold, spent (Purchase plus Wastage)
                                    // and returned are sums of Total, each 0 when no row matches.
                                    // Example: Sales 100 and 50, Purchase 30, Wastage 10, Return 5
                                    // give sold 150, spent 40, returned 5.
                                    date = g.Key.GroupedDate,
                                    name = g.Key.Name,
                                    price = g.Where(s => s.Type == TransactionType.Sales).Select(s => (double?)s.AveragePrice).Average(),
                                    sold = g.Where(s => s.Type==TransactionType.Sales).Sum(s => (double?)s.Total)??0,
                                    purchased = g.Any(s => s.Type==TransactionType.Purchase)? (double?)g.Where(s => s.Type==TransactionType.Purchase).Average(s => s.AveragePrice) : null,
                                    spent = g.Where(s => s.Type==TransactionType.Purchase || s.Type==TransactionType.Wastage).Sum(s => (double?)s.Total)??0,
                                    returned = g.Where(s => s.Type==TransactionType.Return).Sum(s => (double?)s.Total)??0,
                                    turnedToSales = g.Any(s=>s.Type==TransactionType.Sales) 
                                        ? g.Where(s=>s.Type==TransactionType.Sales).Sum(s => (double?)s.Total)
                                          ?? 0 - g.Where(s => s.Type==TransactionType.Purchase || s.Type==TransactionType.Wastage).Sum(s => (double?)s.Total)
                                          ?? 0 - g.Where(s => s?.Type==TransactionType.Return).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum()
                                        : 0,
                                    turned = g.Any(s=>s.Type==TransactionType.Sales) 
                                        ? (g.Where(s=>s.Type==TransactionType.Sales).Sum(s => (double?)s.Total)
                                           ?? 0 - g.Where(s => s.Type==TransactionType.Purchase || s.Type==TransactionType.Wastage).Sum(s => (double?)s.Total)) ?? 0
                                        : 0,
                                }).ToList(),

                        names = from g in products
                            where compareItems.current.Contains(g.Id)
                            select g.Name,

                        items = (from a in _documentRepository.TransactionItems(compareItems.current, @from, to, groupBy,
                                    byProducts)
                            group a by new { a.GroupedDate, a.Name }
                            into g
                            select new
                            {
                                // Current-period grouping without a key filter. price and
                                // purchased are null when the group has no Sales or Purchase rows,
                                // and returned uses DefaultIfEmpty(0) so it is 0 rather than null
                                // when no Return rows exist.
                                date = g.Key.GroupedDate,
                                name = g.Key.Name,
                                price = g.Any(s => s.Type==TransactionType.Sales)? (double?)g.Where(s => s.Type==TransactionType.Sales).Average(s => s.AveragePrice): null,
                                sold = g.Where(s => s.Type==TransactionType.Sales).Sum(s => (double?)s.Total)??0,
                                purchased = g.Any(s => s.Type==TransactionType.Purchase)? (double?)g.Where(s => s.Type==TransactionType.Purchase).Average(s => s.AveragePrice) : null,
                                spent = g.Where(s => s.Type==TransactionType.Purchase || s.Type==TransactionType.Wastage).Sum(s => (double?)s.Total)??0,
                                returned = g.Where(s => s?.Type==TransactionType.Return).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                                turnedToSales = g.Any(s=>s.Type==TransactionType.Sales) 
                                    ? g.Where(s=>s.Type==TransactionType.Sales).Sum(s => (double?)s.Total)
                                      ?? 0 - g.Where(s => s.Type==TransactionType.Purchase || s.Type==TransactionType.Wastage).Sum(s => (double?)s.Total)
                                      ?? 0 - g.Where(s => s?.Type==TransactionType.Return).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum()
                                    : 0,
                                turned = g.Any(s=>s.Type==TransactionType.Sales) 
                                    ? (g.Where(s=>s.Type==TransactionType.Sales).Sum(s => (double?)s.Total)
                                       ?? 0 - g.Where(s => s.Type==TransactionType.Purchase || s.Type==TransactionType.Wastage).Sum(s => (double?)s.Total)) ?? 0
                                    : 0,
                            }).ToList()

                    };

                // ExportMonthly here returns lazy queries with no ToList, so grouping and summing
                // happen only when the result is enumerated. The repository calls themselves still
                // run when the object is built.
                if (comparison == Comparison.ExportMonthly)
                    return new
                    {
                        attributes = new { oldDateFrom = lastFrom, oldDateTo = lastTo, from, to },

                        lastTargetName = t.ToString().ToUpper(),

                        lastNames = from g in products
                            where compareItems.last.Contains(g.Id)
                            select g.Name,

                        lastItems =
                            from a in _documentRepository.TransactionItems(compareItems.last, lastFrom, lastTo, groupBy, byProducts)
                            group a by new { a.GroupedDate, a.Name }
                            into g
                            select new
                            {
                                // Here purchased is 0, not null, when a group has no Purchase
                                // rows. The Any check ensures DefaultIfEmpty never inserts a null
                                // element before Average. turnedToSales is sold − spent − returned
                                // and turned is sold − spent, each term being 0 when no row of
                                // that type exists.
                                date = g.Key,
                                name = g.Key.Name,
                                price = g.Any(s => s.Type==TransactionType.Sales)? (double?)g.Where(s => s.Type==TransactionType.Sales).Average(s => s.AveragePrice): null,
                                sold = g.Where(s => s.Type==TransactionType.Sales).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                                purchased = g.Any(s => s.Type==TransactionType.Purchase)
                                    ? g.Where(s => s.Type==TransactionType.Purchase).DefaultIfEmpty().Average(s => s.AveragePrice)
                                    : 0,
                                spent = g.Where(s => s.Type==TransactionType.Purchase || s.Type==TransactionType.Wastage).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                                returned = g.Where(s => s?.Type==TransactionType.Return).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                                turnedToSales = g.Where(s => s.Type==TransactionType.Sales).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum()
                                                - g.Where(s => s.Type==TransactionType.Purchase || s.Type==TransactionType.Wastage).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum()
                                                - g.Where(s => s?.Type==TransactionType.Return).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                                turned = g.Where(s => s.Type==TransactionType.Sales).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum()
                                         - g.Where(s => s.Type==TransactionType.Purchase || s.Type==TransactionType.Wastage).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                            },
                        names = from g in products
                            where compareItems.current.Contains(g.Id)
                            select g.Name,


                        items = from a in _documentRepository.TransactionItems(compareItems.current, @from, to, groupBy, byProducts)
                            group a by new { a.GroupedDate, a.Name }
                            into g
                            select new
                            {
                                // Same formulas as the previous-period rows. date takes the
                                // GroupedDate part of the key, so each row carries a date value.
                                date = g.Key.GroupedDate,
                                name = g.Key.Name,
                                price = g.Any(s => s.Type==TransactionType.Sales)
                                    ? (double?)g.Where(s => s.Type==TransactionType.Sales).Average(s => s.AveragePrice)
                                    : null,
                                sold = g.Where(s => s.Type==TransactionType.Sales).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                                purchased = g.Any(s => s.Type==TransactionType.Purchase)
                                    ? g.Where(s => s.Type==TransactionType.Purchase).DefaultIfEmpty().Average(s => s.AveragePrice)
                                    : 0,
                                spent = g.Where(s => s.Type==TransactionType.Purchase||s.Type==TransactionType.Wastage).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                                returned = g.Where(s => s?.Type==TransactionType.Return).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                                turnedToSales = g.Where(s => s.Type==TransactionType.Sales).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum()
                                                - g.Where(s => s.Type==TransactionType.Purchase || s.Type==TransactionType.Wastage).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum()
                                                - g.Where(s => s?.Type==TransactionType.Return).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                                turned = g.Where(s => s.Type==TransactionType.Sales).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum()
                                         - g.Where(s => s.Type==TransactionType.Purchase || s.Type==TransactionType.Wastage).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                            }
                    };

                // Single-period result for this case, returned lazily; attributes has only from
                // and to.
                return new
                {
                    attributes = new
                    {
                        from, to
                    },
                    note = t.ToString().ToUpper(),

                    names = from g in products
                        where compareItems.current.Contains(g.Id)
                        select g.Name,

                    items =
                        from a in _documentRepository.TransactionItems(compareItems.current, @from, to, groupBy, byProducts)
                        group a by new { a.GroupedDate, a.Name }
                        into g
                        select new
                        {
                            // Worked example with Sales totals 100 and 50, Purchase 30, Wastage 10
                            // and Return 5: sold 150, spent 40, returned 5, turnedToSales 150 − 40
                            // − 5 = 105 and turned 150 − 40 = 110. price is the mean Sales
                            // AveragePrice, or null without Sales rows.
                            date = g.Key.GroupedDate,
                            name = g.Key.Name,
                            price = g.Any(s => s.Type==TransactionType.Sales)? (double?)g.Where(s => s.Type==TransactionType.Sales).Average(s => s.AveragePrice): null,
                            sold = g.Where(s => s.Type==TransactionType.Sales).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                            purchased = g.Any(s => s.Type==TransactionType.Purchase)
                                ? g.Where(s => s.Type==TransactionType.Purchase).DefaultIfEmpty().Average(s => s.AveragePrice)
                                : 0,
                            spent = g.Where(s => s.Type==TransactionType.Purchase || s.Type==TransactionType.Wastage).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                            returned = g.Where(s => s?.Type==TransactionType.Return).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                            turnedToSales = g.Where(s => s.Type==TransactionType.Sales).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum()
                                            - g.Where(s => s.Type==TransactionType.Purchase || s.Type==TransactionType.Wastage).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum()
                                            - g.Where(s => s?.Type==TransactionType.Return).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),
                            turned = g.Where(s => s.Type==TransactionType.Sales).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum()
                                     - g.Where(s => s.Type==TransactionType.Purchase || s.Type==TransactionType.Wastage).Select(s => (double?)s.Total).DefaultIfEmpty(0).Sum(),

                        }

                };
        }
    }
}
