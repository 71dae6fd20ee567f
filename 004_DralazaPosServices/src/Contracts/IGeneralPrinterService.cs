/*
 * Declares listing and deleting general printers; creation takes a ReplicatePrinters batch rather
 * than a single printer.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IGeneralPrinterService
    {
        IEnumerable<GeneralPrinter> Search();
        void Create(ReplicatePrinters printers);
        void Delete(Guid id);
    }
}
