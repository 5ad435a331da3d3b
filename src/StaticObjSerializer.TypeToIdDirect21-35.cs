
/*
 * Fills the static typeToIdDirect map, shared across the StaticObjSerializer partial class, with a
 * fixed integer for each of 300 model, networking and tutorial types, numbered 420 through 719
 * with no gaps. The work is split into fifteen parameterless static methods,
 * RegisterTypeToIdDirect21 through RegisterTypeToIdDirect35, each writing exactly twenty entries,
 * so method N covers the numbers 20 * N to 20 * N + 19. None of the methods reads the map back or
 * relies on another having run first. Within this file every type and every number appears once,
 * so the order in which the methods are called does not change the entries they add.
 */
namespace President
{
	public partial class StaticObjSerializer
	{
		
		/// <summary>
		/// Writes numbers 420 to 439, the first of the twenty-number blocks that run without a gap
		/// through method 35; the start is 21 * 20 = 420 and the end 420 + 19 = 439. Each statement
		/// stores its literal under one exact Type object, so a type's number depends only on the
		/// literal written beside it, not on the line's position or on the method it sits in.
		/// </summary>
		private	static void RegisterTypeToIdDirect21 () {
			typeToIdDirect[typeof(Models.Defs.TeamLevelDef)]= 420 ;
			typeToIdDirect[typeof(Models.Defs.ThemeDef)]= 421 ;
			typeToIdDirect[typeof(Models.Defs.TipDef)]= 422 ;
			typeToIdDirect[typeof(Models.Defs.VariationColor)]= 423 ;
			typeToIdDirect[typeof(Models.Defs.VipLevelDef)]= 424 ;
			typeToIdDirect[typeof(Models.Defs.VisitorDef)]= 425 ;
			typeToIdDirect[typeof(Models.Defs.VisitorPassportDef)]= 426 ;
			typeToIdDirect[typeof(Models.Defs.DeliveryItemModel)]= 427 ;
			// Models.EventPanel takes 428 and the panel types listed after it take 429 to 438;
			// each is a separate key, so a lookup for CoinHalfEventPanel yields 430, never the 428
			// stored for EventPanel.
			typeToIdDirect[typeof(Models.EventPanel)]= 428 ;
			typeToIdDirect[typeof(Models.NoneEventPanel)]= 429 ;
			typeToIdDirect[typeof(Models.CoinHalfEventPanel)]= 430 ;
			typeToIdDirect[typeof(Models.CoinZeroEventPanel)]= 431 ;
			typeToIdDirect[typeof(Models.CoinIncreaseEventPanel)]= 432 ;
			typeToIdDirect[typeof(Models.CoinDecreaseEventPanel)]= 433 ;
			typeToIdDirect[typeof(Models.BuildingLevelMaxEventPanel)]= 434 ;
			typeToIdDirect[typeof(Models.BuildingLevelOneEventPanel)]= 435 ;
			typeToIdDirect[typeof(Models.BuildingChangeOwnerEventPanel)]= 436 ;
			typeToIdDirect[typeof(Models.BuildingBombEventPanel)]= 437 ;
			typeToIdDirect[typeof(Models.BuildingBombSingleEventPanel)]= 438 ;
			// 439 is the last number of this block and the next block picks up at 440, so another
			// entry given 440 here would share its number with Models.Fishings unless the later
			// literals were changed as well.
			typeToIdDirect[typeof(Models.ExpandableString)]= 439 ;
		}
		
		/// <summary>
		/// Writes numbers 440 to 459 (22 * 20 = 440). Collection-named model types such as
		/// Models.Areas and Models.Buildings sit beside happening and in-app notification types;
		/// nothing links a type to this method except its number range.
		/// </summary>
		private	static void RegisterTypeToIdDirect22 () {
			typeToIdDirect[typeof(Models.Fishings)]= 440 ;
			typeToIdDirect[typeof(Models.GraphicsResourceRepresentation)]= 441 ;
			// HappeningModel at 442 is followed by its three named variants at 443 to 445, the
			// same shape as the notification types at 446 to 450: the general name first, then the
			// None variant, then the rest.
			typeToIdDirect[typeof(Models.HappeningModel)]= 442 ;
			typeToIdDirect[typeof(Models.NoneHappeningModel)]= 443 ;
			typeToIdDirect[typeof(Models.BuildingHappeningModel)]= 444 ;
			typeToIdDirect[typeof(Models.MoveHappeningModel)]= 445 ;
			typeToIdDirect[typeof(Models.InAppNotificationModel)]= 446 ;
			typeToIdDirect[typeof(Models.NoneInAppNotificationModel)]= 447 ;
			typeToIdDirect[typeof(Models.LoginInAppNotificationModel)]= 448 ;
			typeToIdDirect[typeof(Models.VisitInAppNotificationModel)]= 449 ;
			typeToIdDirect[typeof(Models.HappeningInAppNotificationModel)]= 450 ;
			typeToIdDirect[typeof(Models.InsufficientResources)]= 451 ;
			typeToIdDirect[typeof(Models.ItemModel)]= 452 ;
			typeToIdDirect[typeof(Models.ApplyItems)]= 453 ;
			typeToIdDirect[typeof(Models.AreaAbilities)]= 454 ;
			typeToIdDirect[typeof(Models.Areas)]= 455 ;
			typeToIdDirect[typeof(Models.AttackerLevels)]= 456 ;
			typeToIdDirect[typeof(Models.Attackers)]= 457 ;
			typeToIdDirect[typeof(Models.BuildingAbilities)]= 458 ;
			typeToIdDirect[typeof(Models.Buildings)]= 459 ;
		}
		
		/// <summary>
		/// Writes numbers 460 to 479 (23 * 20 = 460), finishing the collection-named model types at
		/// 460 to 472 and beginning the Models.Npc selector types at 476.
		/// </summary>
		private	static void RegisterTypeToIdDirect23 () {
			typeToIdDirect[typeof(Models.Buyouts)]= 460 ;
			typeToIdDirect[typeof(Models.Events)]= 461 ;
			typeToIdDirect[typeof(Models.Fields)]= 462 ;
			typeToIdDirect[typeof(Models.Happenings)]= 463 ;
			typeToIdDirect[typeof(Models.MiniMissions)]= 464 ;
			typeToIdDirect[typeof(Models.Minings)]= 465 ;
			typeToIdDirect[typeof(Models.Missions)]= 466 ;
			typeToIdDirect[typeof(Models.Monsters)]= 467 ;
			typeToIdDirect[typeof(Models.MultiAreas)]= 468 ;
			typeToIdDirect[typeof(Models.Presents)]= 469 ;
			typeToIdDirect[typeof(Models.Shippings)]= 470 ;
			typeToIdDirect[typeof(Models.StorageBuildings)]= 471 ;
			typeToIdDirect[typeof(Models.Teams)]= 472 ;
			// Models.Managers.LockedBuildingModel comes from a different namespace than its
			// neighbours but still takes the next number in sequence, 473; namespace plays no part
			// in the numbering.
			typeToIdDirect[typeof(Models.Managers.LockedBuildingModel)]= 473 ;
			typeToIdDirect[typeof(Models.Users)]= 474 ;
			typeToIdDirect[typeof(Models.MobMessageModel)]= 475 ;
			// Models.Npc.Selector takes 476 and the three selector types after it take 477 to 479;
			// the Npc types continue in the next method at 480, so one family of types can span
			// two blocks, because the split falls every twenty numbers regardless of content.
			typeToIdDirect[typeof(Models.Npc.Selector)]= 476 ;
			typeToIdDirect[typeof(Models.Npc.BuildingModelSelector)]= 477 ;
			typeToIdDirect[typeof(Models.Npc.BuildingPlacingSelector)]= 478 ;
			typeToIdDirect[typeof(Models.Npc.BuildingSelector)]= 479 ;
		}
		
		/// <summary>
		/// Writes numbers 480 to 499 (24 * 20 = 480): the remaining Models.Npc selector and rule
		/// types at 480 to 494, then the first strategy types from 495.
		/// </summary>
		private	static void RegisterTypeToIdDirect24 () {
			typeToIdDirect[typeof(Models.Npc.CloseToHouseIfPeopleSupplyer)]= 480 ;
			typeToIdDirect[typeof(Models.Npc.ConnectedToRoad)]= 481 ;
			typeToIdDirect[typeof(Models.Npc.FixUnavailableResource)]= 482 ;
			typeToIdDirect[typeof(Models.Npc.FixUnsuppliedBuilding)]= 483 ;
			typeToIdDirect[typeof(Models.Npc.FixUnsuppliedHouse)]= 484 ;
			typeToIdDirect[typeof(Models.Npc.ReceiveMaximumPeople)]= 485 ;
			typeToIdDirect[typeof(Models.Npc.RejectIfRoadBuildingModelSelector)]= 486 ;
			typeToIdDirect[typeof(Models.Npc.RejectIfUnmoveableBuildingModelSelector)]= 487 ;
			typeToIdDirect[typeof(Models.Npc.RejectIfNotPlacable)]= 488 ;
			typeToIdDirect[typeof(Models.Npc.RejectIfRequireRoad)]= 489 ;
			typeToIdDirect[typeof(Models.Npc.RejectIfResourceIsFull)]= 490 ;
			typeToIdDirect[typeof(Models.Npc.SelectIfNoCommercial)]= 491 ;
			typeToIdDirect[typeof(Models.Npc.SelectIfResourceIsNotEnough)]= 492 ;
			typeToIdDirect[typeof(Models.Npc.SelectOpenedPosition)]= 493 ;
			typeToIdDirect[typeof(Models.Npc.SelectRoadBlockingBuilding)]= 494 ;
			typeToIdDirect[typeof(Models.Npc.BuyoutStrategy)]= 495 ;
			typeToIdDirect[typeof(Models.Npc.CollectStrategy)]= 496 ;
			typeToIdDirect[typeof(Models.Npc.CompleteStrategy)]= 497 ;
			typeToIdDirect[typeof(Models.Npc.ConnectRoadStrategy)]= 498 ;
			typeToIdDirect[typeof(Models.Npc.ExpandAreaStrategy)]= 499 ;
		}
		
		/// <summary>
		/// Writes numbers 500 to 519 (25 * 20 = 500), ending the Models.Npc strategies and covering
		/// the present and reservation types.
		/// </summary>
		private	static void RegisterTypeToIdDirect25 () {
			typeToIdDirect[typeof(Models.Npc.FixRoadStrategy)]= 500 ;
			typeToIdDirect[typeof(Models.Npc.InvokeActiveSkillStrategy)]= 501 ;
			typeToIdDirect[typeof(Models.Npc.MoveUnsuppliedBuildingStrategy)]= 502 ;
			typeToIdDirect[typeof(Models.Npc.OpenRoadStrategy)]= 503 ;
			typeToIdDirect[typeof(Models.Npc.OptimizePlaceStrategy)]= 504 ;
			typeToIdDirect[typeof(Models.Npc.PlaceFromStorageStrategy)]= 505 ;
			typeToIdDirect[typeof(Models.Npc.PromotionStrategy)]= 506 ;
			typeToIdDirect[typeof(Models.Npc.RandomPlotStrategy)]= 507 ;
			typeToIdDirect[typeof(Models.Npc.StoredOperationStrategy)]= 508 ;
			// Models.Npc.Strategy gets 509, after the strategy types already given 495 to 508;
			// numbers follow the written literal, so a general-sounding type need not hold the
			// lowest number of its group.
			typeToIdDirect[typeof(Models.Npc.Strategy)]= 509 ;
			typeToIdDirect[typeof(Models.NonePresent)]= 510 ;
			typeToIdDirect[typeof(Models.BuildingPresent)]= 511 ;
			typeToIdDirect[typeof(Models.ItemPresent)]= 512 ;
			typeToIdDirect[typeof(Models.CoinPresent)]= 513 ;
			typeToIdDirect[typeof(Models.GoldPresent)]= 514 ;
			typeToIdDirect[typeof(Models.PointPresent)]= 515 ;
			typeToIdDirect[typeof(Models.IdPresent)]= 516 ;
			// Models.Present takes 517, after NonePresent through IdPresent at 510 to 516; here
			// too the general name comes last.
			typeToIdDirect[typeof(Models.Present)]= 517 ;
			typeToIdDirect[typeof(Models.CoinReservation)]= 518 ;
			// Models.Reservation takes 519, the last number of this block, while CoinReservation
			// sits at 518 and NoneReservation follows at 520 in the next method; the reservation
			// group is therefore written by two different calls, and only after both have run are
			// all three types in the map.
			typeToIdDirect[typeof(Models.Reservation)]= 519 ;
		}
		
		/// <summary>
		/// Writes numbers 520 to 539 (26 * 20 = 520): the rest of the reservation types, the reward
		/// types, ScalableTimeSpan, LangPack and the first Models.Skills active skills.
		/// </summary>
		private	static void RegisterTypeToIdDirect26 () {
			typeToIdDirect[typeof(Models.NoneReservation)]= 520 ;
			typeToIdDirect[typeof(Models.NoneReward)]= 521 ;
			typeToIdDirect[typeof(Models.CoinReward)]= 522 ;
			typeToIdDirect[typeof(Models.GoldReward)]= 523 ;
			typeToIdDirect[typeof(Models.BattlePointReward)]= 524 ;
			typeToIdDirect[typeof(Models.DevelopmentPointReward)]= 525 ;
			typeToIdDirect[typeof(Models.BuildingReward)]= 526 ;
			typeToIdDirect[typeof(Models.ItemReward)]= 527 ;
			typeToIdDirect[typeof(Models.StaffReward)]= 528 ;
			typeToIdDirect[typeof(Models.PictureReward)]= 529 ;
			// Models.Reward takes 530, after the nine reward types at 521 to 529; unlike the
			// happening and notification groups, this group lists the general name last, so no
			// fixed rule ties a type's name to its place in the range.
			typeToIdDirect[typeof(Models.Reward)]= 530 ;
			typeToIdDirect[typeof(Models.ScalableTimeSpan)]= 531 ;
			typeToIdDirect[typeof(Models.LangPack)]= 532 ;
			typeToIdDirect[typeof(Models.Skills.DummyBuildingActiveSkill)]= 533 ;
			typeToIdDirect[typeof(Models.Skills.DefalutBuildingActiveSkill)]= 534 ;
			typeToIdDirect[typeof(Models.Skills.TimeBuildingActiveSkill)]= 535 ;
			typeToIdDirect[typeof(Models.Skills.TargetBuildingActiveSkill)]= 536 ;
			typeToIdDirect[typeof(Models.Skills.HappeningBuildingActiveSkill)]= 537 ;
			typeToIdDirect[typeof(Models.Skills.ProtecteBuildingBuyoutSelfSkill)]= 538 ;
			typeToIdDirect[typeof(Models.Skills.RandomMeteoriteSkill)]= 539 ;
		}
		
		/// <summary>
		/// Writes numbers 540 to 559 (27 * 20 = 540), every one of them a Models.Skills type.
		/// </summary>
		private	static void RegisterTypeToIdDirect27 () {
			typeToIdDirect[typeof(Models.Skills.ChangeBuyoutcoinRangeSkill)]= 540 ;
			typeToIdDirect[typeof(Models.Skills.AreaBuildingBoostCoinSkill)]= 541 ;
			typeToIdDirect[typeof(Models.Skills.HighSpeedCollectCoinSkill)]= 542 ;
			typeToIdDirect[typeof(Models.Skills.GetCoinNumberOfCommercialSkill)]= 543 ;
			typeToIdDirect[typeof(Models.Skills.GetCoinRangePeopleSkill)]= 544 ;
			typeToIdDirect[typeof(Models.Skills.GetCoinTotalPeopleSkill)]= 545 ;
			typeToIdDirect[typeof(Models.Skills.CollectTaxSkill)]= 546 ;
			typeToIdDirect[typeof(Models.Skills.GetCoinActiveSkill)]= 547 ;
			typeToIdDirect[typeof(Models.Skills.MoveSingleCoinSkill)]= 548 ;
			typeToIdDirect[typeof(Models.Skills.CollectCoinWhileLogout)]= 549 ;
			typeToIdDirect[typeof(Models.Skills.AreaBuildingCollectCoinResetSkill)]= 550 ;
			typeToIdDirect[typeof(Models.Skills.BoostBuildingBuyoutSelfSkill)]= 551 ;
			typeToIdDirect[typeof(Models.Skills.DefenceMeteoriteSkill)]= 552 ;
			typeToIdDirect[typeof(Models.Skills.CreateEventPanelSkill)]= 553 ;
			typeToIdDirect[typeof(Models.Skills.HappeningSkill)]= 554 ;
			typeToIdDirect[typeof(Models.Skills.ReduceHappeningHpSkill)]= 555 ;
			typeToIdDirect[typeof(Models.Skills.SupportHappeningHpSkill)]= 556 ;
			typeToIdDirect[typeof(Models.Skills.GetCoinAreaBuildingIdsSkill)]= 557 ;
			typeToIdDirect[typeof(Models.Skills.GetCoinRangeBuildingTypesSkill)]= 558 ;
			typeToIdDirect[typeof(Models.Skills.GetCoinRangeBuildingSquaresSkill)]= 559 ;
		}
		
		/// <summary>
		/// Writes numbers 560 to 579 (28 * 20 = 560), moving from active skills to the area coin
		/// capacity passive skills and the first two types from the Models.Skills.Passive
		/// namespace.
		/// </summary>
		private	static void RegisterTypeToIdDirect28 () {
			typeToIdDirect[typeof(Models.Skills.GetRandomItemActiveSkill)]= 560 ;
			typeToIdDirect[typeof(Models.Skills.BoostBuildingCompleteTimeSKill)]= 561 ;
			typeToIdDirect[typeof(Models.Skills.BoostBuildingCompleteTimeSKillPercent)]= 562 ;
			typeToIdDirect[typeof(Models.Skills.TakeRandomPvpEventSkill)]= 563 ;
			typeToIdDirect[typeof(Models.Skills.DestroyBuildingObjectRandom)]= 564 ;
			typeToIdDirect[typeof(Models.Skills.CompleteBuildingRandom)]= 565 ;
			typeToIdDirect[typeof(Models.Skills.BoostActiveSkillCoolTime)]= 566 ;
			typeToIdDirect[typeof(Models.Skills.FinishAllProductGenerateItem)]= 567 ;
			typeToIdDirect[typeof(Models.Skills.ForceCancelBuyOut)]= 568 ;
			typeToIdDirect[typeof(Models.Skills.AutoCollectOtherActiveSkill)]= 569 ;
			typeToIdDirect[typeof(Models.Skills.FeverMiningActiveSkill)]= 570 ;
			typeToIdDirect[typeof(Models.Skills.SnatchBuildingActiveSkill)]= 571 ;
			typeToIdDirect[typeof(Models.Skills.GenerateAttackerActiveSkill)]= 572 ;
			typeToIdDirect[typeof(Models.Skills.AreaCollectCoinCapacityPassiveSkill)]= 573 ;
			typeToIdDirect[typeof(Models.Skills.AreaCollectCoinCapacityPersentUpPassiveSkill)]= 574 ;
			typeToIdDirect[typeof(Models.Skills.AreaCollectCoinCapacityPersentDownPassiveSkill)]= 575 ;
			typeToIdDirect[typeof(Models.Skills.AreaCollectCoinCapacityUpPassiveSkill)]= 576 ;
			typeToIdDirect[typeof(Models.Skills.AreaCollectCoinCapacityDownPassiveSkill)]= 577 ;
			// Types from Models.Skills.Passive are mixed in among Models.Skills types here at 578
			// and 579, and again at 580 to 587, 620 and 631; a type's namespace has no bearing on
			// its number.
			typeToIdDirect[typeof(Models.Skills.Passive.AttackDefenseBuildingPassiveSkill)]= 578 ;
			typeToIdDirect[typeof(Models.Skills.Passive.AttackDefensePassiveSkill)]= 579 ;
		}
		
		/// <summary>
		/// Writes numbers 580 to 599 (29 * 20 = 580): the Passive buyout skills, the casino skills,
		/// and the coin capacity and coin speed passive skills.
		/// </summary>
		private	static void RegisterTypeToIdDirect29 () {
			typeToIdDirect[typeof(Models.Skills.Passive.AttackMineDefenseBuildingPassiveSkill)]= 580 ;
			typeToIdDirect[typeof(Models.Skills.Passive.AttackReportDefenseBuildingPassiveSkill)]= 581 ;
			typeToIdDirect[typeof(Models.Skills.Passive.BuyoutSuccessRatePassiveSkill)]= 582 ;
			typeToIdDirect[typeof(Models.Skills.Passive.BuyoutPriceRatePassiveSkill)]= 583 ;
			typeToIdDirect[typeof(Models.Skills.Passive.BuyoutSuccessRateDownPassiveSkill)]= 584 ;
			typeToIdDirect[typeof(Models.Skills.Passive.BuyoutSuccessRateUpPassiveSkill)]= 585 ;
			typeToIdDirect[typeof(Models.Skills.Passive.AvailableBuyoutPriceRateUpPassiveSkill)]= 586 ;
			typeToIdDirect[typeof(Models.Skills.Passive.BuyoutPriceRateDownPassiveSkill)]= 587 ;
			typeToIdDirect[typeof(Models.Skills.CasinoPassiveSkill)]= 588 ;
			typeToIdDirect[typeof(Models.Skills.CasinoExchangePassiveSkill)]= 589 ;
			typeToIdDirect[typeof(Models.Skills.CasinoBetPvpPassiveSkill)]= 590 ;
			typeToIdDirect[typeof(Models.Skills.CasinoSlotPassiveSkill)]= 591 ;
			typeToIdDirect[typeof(Models.Skills.CollectCoinCapacityPassiveSkill)]= 592 ;
			typeToIdDirect[typeof(Models.Skills.CollectCoinCapacityPersentUpPassiveSkill)]= 593 ;
			typeToIdDirect[typeof(Models.Skills.CollectCoinCapacityPersentDownPassiveSkill)]= 594 ;
			typeToIdDirect[typeof(Models.Skills.CollectCoinCapacityUpPassiveSkill)]= 595 ;
			typeToIdDirect[typeof(Models.Skills.CollectCoinCapacityDownPassiveSkill)]= 596 ;
			typeToIdDirect[typeof(Models.Skills.CollectCoinSpeedPassiveSkill)]= 597 ;
			typeToIdDirect[typeof(Models.Skills.CollectCoinSpeedPersentUpPassiveSkill)]= 598 ;
			typeToIdDirect[typeof(Models.Skills.CollectCoinSpeedPersentDownPassiveSkill)]= 599 ;
		}
		
		/// <summary>
		/// Writes numbers 600 to 619 (30 * 20 = 600): the rest of the coin speed skills, the item
		/// collection and energy passive skills, and EvolveBuildingPassiveSkill.
		/// </summary>
		private	static void RegisterTypeToIdDirect30 () {
			typeToIdDirect[typeof(Models.Skills.CollectCoinSpeedUpPassiveSkill)]= 600 ;
			typeToIdDirect[typeof(Models.Skills.CollectCoinSpeedDownPassiveSkill)]= 601 ;
			typeToIdDirect[typeof(Models.Skills.CollectItemPassiveSkill)]= 602 ;
			typeToIdDirect[typeof(Models.Skills.CollectItemPersentUpPassiveSkill)]= 603 ;
			typeToIdDirect[typeof(Models.Skills.CollectItemPersentDownPassiveSkill)]= 604 ;
			typeToIdDirect[typeof(Models.Skills.CollectItemCountUpPassiveSkill)]= 605 ;
			typeToIdDirect[typeof(Models.Skills.CollectItemCountDownPassiveSkill)]= 606 ;
			typeToIdDirect[typeof(Models.Skills.DummyPassiveSkill)]= 607 ;
			typeToIdDirect[typeof(Models.Skills.NonePassiveSkill)]= 608 ;
			typeToIdDirect[typeof(Models.Skills.EnergyElectricPassiveSkill)]= 609 ;
			typeToIdDirect[typeof(Models.Skills.EnergyElectricPersentUpPassiveSkill)]= 610 ;
			typeToIdDirect[typeof(Models.Skills.EnergyElectricPersentDownPassiveSkill)]= 611 ;
			typeToIdDirect[typeof(Models.Skills.EnergyElectricCountUpPassiveSkill)]= 612 ;
			typeToIdDirect[typeof(Models.Skills.EnergyElectricCountDownPassiveSkill)]= 613 ;
			typeToIdDirect[typeof(Models.Skills.EnergyWaterPassiveSkill)]= 614 ;
			typeToIdDirect[typeof(Models.Skills.EnergyWaterPersentUpPassiveSkill)]= 615 ;
			typeToIdDirect[typeof(Models.Skills.EnergyWaterPersentDownPassiveSkill)]= 616 ;
			typeToIdDirect[typeof(Models.Skills.EnergyWaterCountUpPassiveSkill)]= 617 ;
			typeToIdDirect[typeof(Models.Skills.EnergyWaterCountDownPassiveSkill)]= 618 ;
			typeToIdDirect[typeof(Models.Skills.EvolveBuildingPassiveSkill)]= 619 ;
		}
		
		/// <summary>
		/// Writes numbers 620 to 639 (31 * 20 = 620): the impact area skills, MarketPassiveSkill,
		/// and the place-field-type coin and item skills.
		/// </summary>
		private	static void RegisterTypeToIdDirect31 () {
			typeToIdDirect[typeof(Models.Skills.Passive.HappeningPreventionPassiveSkill)]= 620 ;
			typeToIdDirect[typeof(Models.Skills.ImpactareaPeoplePassiveSkill)]= 621 ;
			typeToIdDirect[typeof(Models.Skills.ImpactareaPeopleCountUpPassiveSkill)]= 622 ;
			typeToIdDirect[typeof(Models.Skills.ImpactareaPeopleCountDownPassiveSkill)]= 623 ;
			typeToIdDirect[typeof(Models.Skills.ImpactareaSpacePassiveSkill)]= 624 ;
			typeToIdDirect[typeof(Models.Skills.ImpactareaSpaceCountUpPassiveSkill)]= 625 ;
			typeToIdDirect[typeof(Models.Skills.ImpactareaSpaceCountDownPassiveSkill)]= 626 ;
			typeToIdDirect[typeof(Models.Skills.ImpactareaSpacePersentUpPassiveSkill)]= 627 ;
			typeToIdDirect[typeof(Models.Skills.ImpactareaSpacePersentDownPassiveSkill)]= 628 ;
			typeToIdDirect[typeof(Models.Skills.ImpactareaSpaceUpPassiveSkill)]= 629 ;
			typeToIdDirect[typeof(Models.Skills.ImpactareaSpaceDownPassiveSkill)]= 630 ;
			typeToIdDirect[typeof(Models.Skills.Passive.MarketPassiveSkill)]= 631 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeCoinPassiveSkill)]= 632 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeCoinUpPassiveSkill)]= 633 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeCoinDownPassiveSkill)]= 634 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeCoinPercentUpPassiveSkill)]= 635 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeCoinPercentDownPassiveSkill)]= 636 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeItemPassiveSkill)]= 637 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeItemUpPassiveSkill)]= 638 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeItemDownPassiveSkill)]= 639 ;
		}
		
		/// <summary>
		/// Writes numbers 640 to 659 (32 * 20 = 640), finishing the place-field-type skills and
		/// starting the send-people passive skills, whose last member takes 660 in the next method.
		/// </summary>
		private	static void RegisterTypeToIdDirect32 () {
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeItemPercentUpPassiveSkill)]= 640 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeItemPercentDownPassiveSkill)]= 641 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypePassiveSkill)]= 642 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeWaterPassiveSkill)]= 643 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeWaterUpPassiveSkill)]= 644 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeWaterDownPassiveSkill)]= 645 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeWaterPercentUpPassiveSkill)]= 646 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeWaterPercentDownPassiveSkill)]= 647 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeElectricityPassiveSkill)]= 648 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeElectricityUpPassiveSkill)]= 649 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeElectricityDownPassiveSkill)]= 650 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeElectricityPercentUpPassiveSkill)]= 651 ;
			typeToIdDirect[typeof(Models.Skills.PlaceFieldTypeElectricityPercentDownPassiveSkill)]= 652 ;
			typeToIdDirect[typeof(Models.Skills.PlantItemPassiveSkill)]= 653 ;
			typeToIdDirect[typeof(Models.Skills.CreateSaboteurPassiveSkill)]= 654 ;
			typeToIdDirect[typeof(Models.Skills.ReleaseActiveSkillPassiveSkill)]= 655 ;
			typeToIdDirect[typeof(Models.Skills.SendPeoplePassiveSkill)]= 656 ;
			typeToIdDirect[typeof(Models.Skills.SendPeoplePersentUpPassiveSkill)]= 657 ;
			typeToIdDirect[typeof(Models.Skills.SendPeoplePersentDownPassiveSkill)]= 658 ;
			typeToIdDirect[typeof(Models.Skills.SendPeopleUpPassiveSkill)]= 659 ;
		}
		
		/// <summary>
		/// Writes numbers 660 to 679 (33 * 20 = 660): the last passive skills, TranslateModel, the
		/// trigger types and the weak action types from 673.
		/// </summary>
		private	static void RegisterTypeToIdDirect33 () {
			typeToIdDirect[typeof(Models.Skills.SendPeopleDownPassiveSkill)]= 660 ;
			typeToIdDirect[typeof(Models.Skills.ShippingPassiveSkill)]= 661 ;
			typeToIdDirect[typeof(Models.Skills.SnatchSkillParameterPassiveSkill)]= 662 ;
			typeToIdDirect[typeof(Models.Skills.StayPeoplePassiveSkill)]= 663 ;
			typeToIdDirect[typeof(Models.Skills.SupportHappeningParamPassiveSkill)]= 664 ;
			// TranslateModel at 665 sits between the skills and the triggers; Models.Trigger
			// follows at 666 and its six named variants take 667 to 672.
			typeToIdDirect[typeof(Models.TranslateModel)]= 665 ;
			typeToIdDirect[typeof(Models.Trigger)]= 666 ;
			typeToIdDirect[typeof(Models.NoneTrigger)]= 667 ;
			typeToIdDirect[typeof(Models.SupportTrigger)]= 668 ;
			typeToIdDirect[typeof(Models.PeopleTrigger)]= 669 ;
			typeToIdDirect[typeof(Models.HappeningTrigger)]= 670 ;
			typeToIdDirect[typeof(Models.ShortageElectricityTrigger)]= 671 ;
			typeToIdDirect[typeof(Models.ShortageWaterTrigger)]= 672 ;
			typeToIdDirect[typeof(Models.MarkerWeakAction)]= 673 ;
			typeToIdDirect[typeof(Models.PlotMarkerWeakAction)]= 674 ;
			typeToIdDirect[typeof(Models.RemoveMarkerWeakAction)]= 675 ;
			typeToIdDirect[typeof(Models.PresidentWeakAction)]= 676 ;
			typeToIdDirect[typeof(Models.UserRelatedWeakAction)]= 677 ;
			typeToIdDirect[typeof(Models.NoneWeakAction)]= 678 ;
			typeToIdDirect[typeof(Models.TapWeakAction)]= 679 ;
		}
		
		/// <summary>
		/// Writes numbers 680 to 699 (34 * 20 = 680): the Networking message types at 680 to 696,
		/// then the first three Tutorial.Defs types.
		/// </summary>
		private	static void RegisterTypeToIdDirect34 () {
			typeToIdDirect[typeof(Networking.ActionMsg)]= 680 ;
			typeToIdDirect[typeof(Networking.ConnectionMsg)]= 681 ;
			typeToIdDirect[typeof(Networking.JoinMsg)]= 682 ;
			typeToIdDirect[typeof(Networking.JoinMultiMsg)]= 683 ;
			typeToIdDirect[typeof(Networking.JoinAttackMsg)]= 684 ;
			typeToIdDirect[typeof(Networking.JoinSocialMsg)]= 685 ;
			typeToIdDirect[typeof(Networking.LogMessagesMsg)]= 686 ;
			typeToIdDirect[typeof(Networking.MatchingCompleteMsg)]= 687 ;
			typeToIdDirect[typeof(Networking.MatchingRefreshMsg)]= 688 ;
			// Networking.Msg takes 689, in the middle of the message types rather than at either
			// end of the run; like every entry, its number comes only from the literal on its
			// line.
			typeToIdDirect[typeof(Networking.Msg)]= 689 ;
			typeToIdDirect[typeof(Networking.NoneMsg)]= 690 ;
			typeToIdDirect[typeof(Networking.MultiLeaveRoomMsg)]= 691 ;
			typeToIdDirect[typeof(Networking.MultiRoomMsg)]= 692 ;
			typeToIdDirect[typeof(Networking.RequestMessagesMsg)]= 693 ;
			typeToIdDirect[typeof(Networking.SocialLeaveRoomMsg)]= 694 ;
			typeToIdDirect[typeof(Networking.SocialRoomMsg)]= 695 ;
			typeToIdDirect[typeof(Networking.UserMsg)]= 696 ;
			// Tutorial.Defs types begin here at 697 and run to the end of the next method at 719,
			// 23 types written by two calls.
			typeToIdDirect[typeof(Tutorial.Defs.ActionSenderLocker)]= 697 ;
			typeToIdDirect[typeof(Tutorial.Defs.ArrowInstruction)]= 698 ;
			typeToIdDirect[typeof(Tutorial.Defs.ArrowOnUIInstruction)]= 699 ;
		}
		
		/// <summary>
		/// Writes numbers 700 to 719 (35 * 20 = 700), the final block in this file: the remaining
		/// tutorial arrow, balloon, effect and camera instruction types.
		/// </summary>
		private	static void RegisterTypeToIdDirect35 () {
			typeToIdDirect[typeof(Tutorial.Defs.ArrowOnStoreCategoryInstruction)]= 700 ;
			typeToIdDirect[typeof(Tutorial.Defs.ArrowOnStoreItemInstruction)]= 701 ;
			typeToIdDirect[typeof(Tutorial.Defs.ArrowOnBuildingInstruction)]= 702 ;
			typeToIdDirect[typeof(Tutorial.Defs.ArrowOnSkillBuildingInstruction)]= 703 ;
			typeToIdDirect[typeof(Tutorial.Defs.ArrowOnGridInstruction)]= 704 ;
			typeToIdDirect[typeof(Tutorial.Defs.ArrowOnBuildingBalloonInstruction)]= 705 ;
			typeToIdDirect[typeof(Tutorial.Defs.ArrowOnMobInstruction)]= 706 ;
			typeToIdDirect[typeof(Tutorial.Defs.ClearArrowsInstruction)]= 707 ;
			typeToIdDirect[typeof(Tutorial.Defs.WaitForDeployAttackerInstruction)]= 708 ;
			typeToIdDirect[typeof(Tutorial.Defs.EnterPromotionStateInstruction)]= 709 ;
			typeToIdDirect[typeof(Tutorial.Defs.AttackedMyCityInstruction)]= 710 ;
			typeToIdDirect[typeof(Tutorial.Defs.BalloonFalse)]= 711 ;
			typeToIdDirect[typeof(Tutorial.Defs.BalloonActive)]= 712 ;
			typeToIdDirect[typeof(Tutorial.Defs.BalloonFalseALL)]= 713 ;
			typeToIdDirect[typeof(Tutorial.Defs.BalloonActiveALL)]= 714 ;
			typeToIdDirect[typeof(Tutorial.Defs.AddBuildTimeInstructions)]= 715 ;
			typeToIdDirect[typeof(Tutorial.Defs.AddActiveSkillTimeInstructions)]= 716 ;
			typeToIdDirect[typeof(Tutorial.Defs.BuildingEffectInstruction)]= 717 ;
			typeToIdDirect[typeof(Tutorial.Defs.BuildingSpriteInstruction)]= 718 ;
			// 719 = 35 * 20 + 19 is the highest number in this file; together, the fifteen blocks
			// of twenty cover exactly the 300 numbers from 420 to 719.
			typeToIdDirect[typeof(Tutorial.Defs.CameraMoveInstruction)]= 719 ;
		}
	}
}
