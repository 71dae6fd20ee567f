/*
 * Manages maker records over a repository, rejecting duplicate emails and validating before each
 * write. Update copies only the fields that differ onto the stored record and saves only when one
 * changed. Delete tries a hard delete and, if that throws, soft-deletes through Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;

namespace Dralaza.Pos.Services
{
	public class MakerService : IMakerService
	{
		private readonly IMakerRepository _repository;
		/// <summary>
		/// Supplies the localizer and language code used to translate the conflict messages.
		/// </summary>
		private readonly PosConfig _posConfig;
		public MakerService(IMakerRepository repository, PosConfig posConfig)
		{
			this._repository = repository;
			this._posConfig = posConfig;
		}

		public IEnumerable<Maker> Search()
		{
			// Soft-deleted makers are hidden here, but Details and the email checks still see
			// them.
			return this._repository.Search().Where(e => !e.Deleted);
		}

		public Maker Details(Guid id)
		{
			return this._repository.Details(id);
		}

		public Maker Create(Maker maker)
		{
			maker.Id = Guid.NewGuid();
			// The check covers soft-deleted makers too and is skipped for a null or empty email,
			// so several makers may have no email.
			if (!maker.Email.IsNullOrEmpty() && this._repository.Search().Any(e => e.Email == maker.Email))
			{
				throw new DralazaPosConflictException(this._posConfig.Localizator.Get("Email already in use", this._posConfig.LanguageCode));
			}
			maker.IsValid(false);
			return this._repository.Create(maker);
		}

		public Maker Update(Guid id, Maker maker)
		{
			var somethingChanged = false;
			var currentMaker = this.Details(id);

			if (currentMaker.Name != maker.Name)
			{
				somethingChanged = true;
				currentMaker.Name = maker.Name;
			}

			if (currentMaker.Email != maker.Email)
			{
				if (!maker.Email.IsNullOrEmpty() && this._repository.Search().Any(e => e.Id != id && e.Email == maker.Email))
				{
					throw new DralazaPosConflictException(this._posConfig.Localizator.Get("Email already in use", this._posConfig.LanguageCode));
				}
				somethingChanged = true;
				currentMaker.Email = maker.Email;
			}

			if (currentMaker.Telephone != maker.Telephone)
			{
				somethingChanged = true;
				currentMaker.Telephone = maker.Telephone;
			}

			if (currentMaker.Active != maker.Active)
			{
				somethingChanged = true;
				currentMaker.Active = maker.Active;
			}

			// Deleted can only be switched on here; a false value in the input leaves the stored
			// flag as it was.
			if (maker.Deleted)
			{
				somethingChanged = true;
				currentMaker.Deleted = maker.Deleted;
			}

			if (somethingChanged)
			{
				currentMaker.IsValid(false);
				currentMaker = this._repository.Update(currentMaker);
			}
			return currentMaker;
		}

		public void Delete(Guid id)
		{
			try
			{
				this._repository.Delete(id);
			}
			catch
			{
				var maker = this.Details(id);
				maker.Deleted = true;

				this.Update(id, maker);
			}
		}
	}
}
