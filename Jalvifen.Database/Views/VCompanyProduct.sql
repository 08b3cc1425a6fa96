-- Who offers which product: the link row with company and product names, the product's first image file and the code of each month's availability.
CREATE VIEW VCompanyProduct AS
SELECT CP.*, C.Name AS CompanyName, P.Name AS ProductName, P.Thumbnail,
    (SELECT A.FileName FROM ProductAssetModel PA INNER JOIN AssetModel A ON A.Id = PA.AssetId
     WHERE PA.ProductId = CP.ProductId AND A.FileName <> '' ORDER BY PA.Id LIMIT 1) AS ThumbnailUrl,
    Jan.Code AS AvailabilityTypeCodeJan,
    Feb.Code AS AvailabilityTypeCodeFeb,
    Mar.Code AS AvailabilityTypeCodeMar,
    Apr.Code AS AvailabilityTypeCodeApr,
    May.Code AS AvailabilityTypeCodeMay,
    Jun.Code AS AvailabilityTypeCodeJun,
    Jul.Code AS AvailabilityTypeCodeJul,
    Aug.Code AS AvailabilityTypeCodeAug,
    Sep.Code AS AvailabilityTypeCodeSep,
    Oct.Code AS AvailabilityTypeCodeOct,
    Nov.Code AS AvailabilityTypeCodeNov,
    Dec.Code AS AvailabilityTypeCodeDec
FROM CompanyProductModel CP
    LEFT JOIN CompanyModel C ON C.Id = CP.CompanyId
    LEFT JOIN ProductModel P ON P.Id = CP.ProductId
    LEFT JOIN AvailabilityTypeModel Jan ON Jan.Id = CP.AvailabilityTypeIdJan
    LEFT JOIN AvailabilityTypeModel Feb ON Feb.Id = CP.AvailabilityTypeIdFeb
    LEFT JOIN AvailabilityTypeModel Mar ON Mar.Id = CP.AvailabilityTypeIdMar
    LEFT JOIN AvailabilityTypeModel Apr ON Apr.Id = CP.AvailabilityTypeIdApr
    LEFT JOIN AvailabilityTypeModel May ON May.Id = CP.AvailabilityTypeIdMay
    LEFT JOIN AvailabilityTypeModel Jun ON Jun.Id = CP.AvailabilityTypeIdJun
    LEFT JOIN AvailabilityTypeModel Jul ON Jul.Id = CP.AvailabilityTypeIdJul
    LEFT JOIN AvailabilityTypeModel Aug ON Aug.Id = CP.AvailabilityTypeIdAug
    LEFT JOIN AvailabilityTypeModel Sep ON Sep.Id = CP.AvailabilityTypeIdSep
    LEFT JOIN AvailabilityTypeModel Oct ON Oct.Id = CP.AvailabilityTypeIdOct
    LEFT JOIN AvailabilityTypeModel Nov ON Nov.Id = CP.AvailabilityTypeIdNov
    LEFT JOIN AvailabilityTypeModel Dec ON Dec.Id = CP.AvailabilityTypeIdDec
